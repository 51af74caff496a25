using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Skin and design selection view. Skin grids use GyroSkinType, which has no Null member and starts
/// Up at zero. Design grids use GyroDesignType, where Null is zero, so keep the two enums apart.
/// </summary>
public interface ISelectSkinAndDesignView : IViewBase
{
	/// <summary>
	/// 界面按钮调用
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 界面Toggle按钮调用
	/// </summary>
	void ToggleAddAction(string name, UnityAction<bool> action);

	/// <summary>
	/// 设置皮肤组监听
	/// </summary>
	void SetSkinGridListener(GameObject gridGo, AllEnum.GyroSkinType type);

	/// <summary>
	/// 皮肤默认选中
	/// </summary>
	void SkinTogDefault(AllEnum.GyroSkinType type);

	/// <summary>
	/// 设置设计组监听
	/// </summary>
	void SetDesignGridListener(GameObject gridGo, AllEnum.GyroDesignType type);

	/// <summary>
	/// 组件默认选中
	/// </summary>
	void DesignTogDefault(AllEnum.GyroDesignType type);

	/// <summary>
	/// 默认选中
	/// </summary>
	void DefaultSelect();

	/// <summary>
	/// 创建格子
	/// </summary>
	GameObject GetGrid(int id);

	/// <summary>
	/// 切换不同类型组件显示界面
	/// </summary>
	void SwitchTogGroup(AllEnum.PropType type);

	/// <summary>
	/// 回收所有格子
	/// </summary>
	void RecycleAllGrid();

	/// <summary>
	/// 清空稀有度切换按钮
	/// </summary>
	void ResetRarityTogs();

	/// <summary>
	/// 切换右侧按钮背景
	/// </summary>
	void SwitchButtonBg(GameObject curSelectGo);

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
