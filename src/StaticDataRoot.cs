/*
 * A singleton that gives access to the static data tables. Each getter creates its table object on
 * the first call and returns that same instance afterwards. Because each table keeps its own
 * cache, records stay cached for as long as this root holds the table.
 */
using UnityEngine;

public class StaticDataRoot : Singleton<StaticDataRoot>
{
    #region 一级数据类
    private GyroSkinBaseData _mGyroSkinBaseData;
    private CutBaseData _mCutBaseData;
    private GyroBaseData _mGyroBaseData;
    private GyroDesignBaseData _mGyroDesignBaseData;
    private TreasureBoxBaseData _mTreasureBoxBaseData;
    private GlueBaseData _mGlueBaseData;
    #endregion

    #region GetData 系列接口
    //获取到陀螺皮肤静态数据类
    public GyroSkinBaseData GetGyroSkinData()
    {
        // The table is created only when first requested. No file is read until one of its lookup
        // methods runs.
        if (_mGyroSkinBaseData == null)
        {
            _mGyroSkinBaseData = new GyroSkinBaseData();
        }
        return _mGyroSkinBaseData;
    }
    //获取到减速槽的静态数据类
    public CutBaseData GetCutData()
    {
        if (_mCutBaseData == null)
        {
            _mCutBaseData = new CutBaseData();
        }
        return _mCutBaseData;
    }
    /// <summary>
    ///获取到陀螺静态数据类 
    /// </summary>
    /// <returns></returns>
    public GyroBaseData GetGyroData()
    {
        if (_mGyroBaseData == null)
        {
            _mGyroBaseData = new GyroBaseData();
        }
        return _mGyroBaseData;
    }

    /// <summary>
    /// This getter returns the blueprint table, whose SaveInfo also refreshes its cache.
    /// </summary>
    public GyroDesignBaseData GetGyroDesginData()
    {
        if (_mGyroDesignBaseData == null)
        {
            _mGyroDesignBaseData = new GyroDesignBaseData();
        }
        return _mGyroDesignBaseData;
    }

    public TreasureBoxBaseData GetTreasureBoxData()
    {
        // TreasureBoxManager reaches box records through this instance, so all box lookups share
        // one cache.
        if (_mTreasureBoxBaseData == null)
        {
            _mTreasureBoxBaseData = new TreasureBoxBaseData();
        }
        return _mTreasureBoxBaseData;
    }

    public GlueBaseData GetGlueBaseData()
    {
        if (_mGlueBaseData == null)
        {
            _mGlueBaseData = new GlueBaseData();
        }
        return _mGlueBaseData;
    }
    #endregion
}
