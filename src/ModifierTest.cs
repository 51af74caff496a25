/*
 * Fills the inspector-visible fields with user data from UserDataRoot and static skin and design
 * data from StaticDataRoot. On request it also generates test content: gyros built from
 * consecutive design triples with random skins, every design and skin added to the user's
 * collections, four treasure boxes and a large gold balance. CreateRandomUserGyroInfo reads
 * allSkinInfs and allDesignInfs by position and writes into the user lists, so all of these must
 * be loaded first.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 搜素 _______这个分割线 来快速找到修改点
/// 
/// 这个类主要用于测试，不会在游戏里使用，需要在Start方法调用
/// </summary>
public class ModifierTest :MMOSingleton<ModifierTest>
{
	/// <summary>
	/// 最大可制作陀螺数量：陀螺皮肤数量
	/// </summary>
	private int maxSkins = 30;
	/// <summary>
	/// 最大图纸数量
	/// </summary>
	private int maxDesigns = 48;

	//____________________________________用户数据__________________________________
	/// <summary>
	/// 用户游戏内部的授权
	/// </summary>
	[Space(10)]
	public UserInfo userInfo;
	/// <summary>
	/// 用户所有陀螺详细信息列表
	/// </summary>
	[Space(10)]
	public List<UserGyroInfo> UserGyroInfoList;
	/// <summary>
	/// 用户的陀螺皮肤列表
	/// </summary>
	[Space(10)]
	public List<UserGyroSkinInfo> UserGyroSkinInfoList;
	/// <summary>
	/// 用户的陀螺图纸列表
	/// </summary>
	[Space(10)]
	public List<UserGyroDesignInfo> UserGyroDesignInfoList;
	/// <summary>
	/// 用户的宝箱列表
	/// </summary>
	[Space(10)]
	public List<UserTreasureBoxInfo> UserTreasureBoxInfoList;
	/// <summary>
	/// 用户的商店列表
	/// </summary>
	[Space(10)]
	public List<UserShopInfo> UserShopInfoList;
	/// <summary>
	/// 刷新商店的日期
	/// </summary>
	public string ShopUpdateDate;
	/// <summary>
	/// 用户胶水列表
	/// </summary>
	[Space(10)]
	public List<UserGlueInfo> UserGlueInfoList;
	/// <summary>
	/// 用户的签到信息
	/// </summary>
	[Space(10)]
	public UserSignInInfo UserSignInInfo;

	//_____________________________________静态数据_______________________________________
	[Space(50)]
	public int S________________________________S;
	/// <summary>
	/// 所有材质数据
	/// </summary>
	[Space(50)]
	public List<GyroSkinBaseInfo> allSkinInfs;
	/// <summary>
	/// 所有图纸数据
	/// </summary>
	[Space(10)]
	public List<GyroDesignBaseInfo> allDesignInfs;


	private void Start()
	{
	}
	/// <summary>
	/// 初始用户和静态数据信息
	/// </summary>
	void InitAllInfo()
	{
		//初始化静态数据
		InitStaticSkinInfos();
		// Static lists are filled before user data, and both must be in place before
		// CreateRandomUserGyroInfo indexes into them.
		InitStaticDesignInfos();

		//初始化用户数据
		InitUserInfo();
		InitUserGyroInfos();
		InitUserSkin();
		InitUserDesign();
		InitUserBox();
		InitUserShop();
		InitUserGlue();
	}

	/// <summary>
	/// 初始化用户信息
	/// </summary>
	void InitUserInfo()
	{
		userInfo = UserDataRoot.Instance.GetUserData().GetInfo();
	}

	/// <summary>
	/// 初始化用户所有陀螺信息
	/// </summary>
	void InitUserGyroInfos()
	{
		UserGyroInfoList = UserDataRoot.Instance.GetUserGyroData().GetInfos().InfosList;
	}

	/// <summary>
	/// 初始化用户的陀螺皮肤
	/// </summary>
	void InitUserSkin()
	{
		UserGyroSkinInfoList = UserDataRoot.Instance.GetUserGyroSkinData().GetInfos().InfosList;
	}

	/// <summary>
	/// 初始化用户陀螺零件图纸
	/// </summary>
	void InitUserDesign()
	{
		UserGyroDesignInfoList = UserDataRoot.Instance.GetUserGyroDesignData().GetInfos().InfosList;
	}

	/// <summary>
	/// 初始化用户宝箱
	/// </summary>
	void InitUserBox()
	{
		UserTreasureBoxInfoList = UserDataRoot.Instance.GetUserTreasureBoxData().GetInfos().InfosList;
	}
	/// <summary>
	/// 初始化用户商店数据
	/// </summary>
	void InitUserShop()
	{
		UserShopInfoList = UserDataRoot.Instance.GetUserShopData().GetInfos().InfosList;
		// GetInfos is called a second time only to read the last shop refresh time as a string.
		ShopUpdateDate= UserDataRoot.Instance.GetUserShopData().GetInfos().LastUpdateShopDateTime;
	}

	/// <summary>
	/// 初始化用户胶水数据
	/// </summary>
	void InitUserGlue()
	{
		UserGlueInfoList=  UserDataRoot.Instance.GetUserGlueData().GetInfos().InfosList;
	}

	/// <summary>
	/// 初始化用户签到信息
	/// </summary>
	void InitUserSign()
	{
		UserSignInInfo = UserDataRoot.Instance.GetUserSignInData().GetInfo();
	}

	/// <summary>
	/// 初始化静态材质信息
	/// </summary>
	private void InitStaticSkinInfos()
	{
		// Requests IDs 1 through maxSkins (30) in order and appends them, so after one call
		// allSkinInfs[k] holds the entry for ID k+1.
		for (int i = 1; i <= maxSkins; i++)
		{
			allSkinInfs.Add(StaticDataRoot.Instance.GetGyroSkinData().GetInfoById(i));
		}
	}
	/// <summary>
	/// 初始化静态图纸信息
	/// </summary>
	private void InitStaticDesignInfos()
	{
		// Same pattern for designs, IDs 1 through 48; allDesignInfs[k] is design ID k+1, which
		// CreateGyroComInfo depends on when it indexes by position.
		for (int i = 1; i <= maxDesigns; i++)
		{
			allDesignInfs.Add(StaticDataRoot.Instance.GetGyroDesginData().GetInfoById(i));
		}
	}

	private void OnDestroy()
	{
		allSkinInfs.Clear();
		allSkinInfs = null;

		allDesignInfs.Clear();
		allDesignInfs = null;

		UserGyroInfoList.Clear();
		UserGyroInfoList = null;

		UserGyroDesignInfoList.Clear();
		UserGyroDesignInfoList = null;

		UserGyroSkinInfoList.Clear();
		UserGyroSkinInfoList = null;
	}

	/// <summary>
	/// 创造随机的用户陀螺信息
	/// </summary>
	public void CreateRandomUserGyroInfo()
	{
		//创建陀螺信息_每三张图纸生成一个陀螺信息
		for (int j = 1; j <= allDesignInfs.Count / 3; j++)
		{
			// The gyro count is allDesignInfs.Count / 3 with integer division: 48 designs give 16
			// gyros, and designs left over beyond a multiple of three get no gyro.
			UserGyroInfo gyro = new UserGyroInfo();

			// The ID comes from GenerateManager and is reused in the display name.
			gyro.ID = GenerateManager.Instance.GetNextGyroIndex(); //创造id
			gyro.Name = "玩家陀螺_" + gyro.ID; //名字
			gyro.Introduce = "null";     //描述		
			gyro.Durability = 100;   //耐久
			gyro.Complete = 0.8f;     //组装度

			// comIndex maps the first three loop passes to ComInfo_1, ComInfo_2 and ComInfo_3. The
			// bound is inclusive, so a fourth pass runs with comIndex 4 and does nothing. For j =
			// 2, designs at positions 3, 4 and 5 feed the three components.
			int comIndex = 1;
			for (int i = (j - 1) * 3; i <= (j - 1) * 3 + 3; i++)
			{
				if (comIndex == 1) CreateGyroComInfo(gyro.ComInfo_1, i);
				if (comIndex == 2) CreateGyroComInfo(gyro.ComInfo_2, i);
				if (comIndex == 3) CreateGyroComInfo(gyro.ComInfo_3, i);
				comIndex++;
			}

			// The gyro joins the list loaded from the gyro data, and its component attributes are
			// then computed from the skins and designs just assigned.
			UserGyroInfoList.Add(gyro);
			//根据皮肤和图纸初始化该陀螺的信息
			InitSkinsAndDesignInfo(gyro);
		}
		//创造完整或不完整的UserGyroDesignInfo
		for (int i = 0; i < allDesignInfs.Count; i++)
		{
			// Every static design is wrapped in a new user design record and passed to the user
			// design data.
			UserDataRoot.Instance.GetUserGyroDesignData().AddToList(new UserGyroDesignInfo(allDesignInfs[i]));
		}
		//创造完整或不完整的UserGyroSkinInfo
		for (int i = 0; i < allSkinInfs.Count; i++)
		{
			// Every static skin is added with a second argument of 3.
			UserDataRoot.Instance.GetUserGyroSkinData().AddToList(new UserGyroSkinInfo(allSkinInfs[i]),3);
		}
		//宝箱测试
		UserTreasureBoxInfo userTreasureBoxInfo = null;
		// The out value of each call overwrites the previous one and is not read afterwards.
		TreasureBoxManager.Instance.GetBox(AllEnum.TreasureBoxType.Common, out userTreasureBoxInfo);
		TreasureBoxManager.Instance.GetBox(AllEnum.TreasureBoxType.Rare, out userTreasureBoxInfo);
		TreasureBoxManager.Instance.GetBox(AllEnum.TreasureBoxType.Legend, out userTreasureBoxInfo);
		TreasureBoxManager.Instance.GetBox(AllEnum.TreasureBoxType.Epic, out userTreasureBoxInfo);
        userInfo.Gold = 99999999;

        // Broadcasts after the data changes so listeners can refresh the gold and box displays.
        EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
		EventCenter.Broadcast(EventCode.UPDATE_TREASURE_BOX_SHOW);

		DialogControl.Instance.ShowInfoDialog("随机获得15个陀螺，解锁所有材质，图纸*3，宝箱*4，增加金币");
	}

	/// <summary>
	/// 根据图纸信息初始化零件信息
	/// </summary>
	private void CreateGyroComInfo(UserGyroComInfo comInfo, int designId)
	{
		// designId is a zero-based position in allDesignInfs, not a static ID. The skin is picked
		// uniformly from all loaded skins, because Random.Range with int arguments excludes the
		// upper bound.
		comInfo.comJson = allDesignInfs[designId].ComJson;
		comInfo.DesignBaseInfo = new UserGyroDesignInfo(allDesignInfs[designId]);
		//随机创造材质信息
		comInfo.SkinBaseInfo = new UserGyroSkinInfo(allSkinInfs[UnityEngine.Random.Range(0, allSkinInfs.Count)]);
		comInfo.Score = 0.8f;
	}

	/// <summary>
	/// 给零件添加皮肤和图纸的信息
	/// </summary>
	void InitSkinsAndDesignInfo(UserGyroInfo curGyroInfo)
	{
		// Needs each component's skin and design info, both set by CreateGyroComInfo.
		curGyroInfo.ComInfo_1.attribute = CombineDesignAndSkinAttribute(curGyroInfo.ComInfo_1.SkinBaseInfo.attribute, curGyroInfo.ComInfo_1.DesignBaseInfo.attribute);
		curGyroInfo.ComInfo_2.attribute = CombineDesignAndSkinAttribute(curGyroInfo.ComInfo_2.SkinBaseInfo.attribute, curGyroInfo.ComInfo_2.DesignBaseInfo.attribute);
		curGyroInfo.ComInfo_3.attribute = CombineDesignAndSkinAttribute(curGyroInfo.ComInfo_3.SkinBaseInfo.attribute, curGyroInfo.ComInfo_3.DesignBaseInfo.attribute);
	}

	/// <summary>
	/// 合并材料和图纸的属性变为最终的属性
	/// </summary>
	GyroAttribute CombineDesignAndSkinAttribute(GyroAttribute skin, GyroAttribute design)
	{

		// Each stat is a plain sum; for example, skin Attack 5 and design Attack 12 give Attack
		// 17.
		return new GyroAttribute
		{
			Attack = skin.Attack + design.Attack,
			Defence = skin.Defence + design.Defence,
			Speed = skin.Speed + design.Speed,
			Balance = skin.Balance + design.Balance,
			Refinement = skin.Refinement + design.Refinement,
			Quality = skin.Quality + design.Quality
		};
	}
	void Test()
	{

	}
}
