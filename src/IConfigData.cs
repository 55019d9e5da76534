using System.Collections.Generic;

/// <summary>
/// 配置表数据: rows by key and as a list
/// </summary>
public interface IConfigData
{
    T GetData<T>(object key) where T : class;

    List<T> GetDataList<T>() where T : class;
}

/// <summary>
/// 配置表索引: builds the by-key index once the rows are loaded
/// </summary>
public interface IFillData
{
    void FillDic();
}
