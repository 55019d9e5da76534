/*
 * Holds a loaded list of DemoData rows and an index by id built from it; FillDic must run after
 * dataList is set, or GetData finds nothing.
 */
using System.Collections.Generic;

public class DemoDataObject : IConfigData, IFillData
{
    public List<DemoData> dataList;
    public Dictionary<int,DemoData> dataDic;
    public void FillDic()
    {
        if (dataList != null)
        {
            dataDic = new Dictionary<int, DemoData>();
            for (int i = 0; i < dataList.Count; i++)
            {
                int key = dataList[i].id;
                // Indexer assignment, so a duplicate id keeps the last row instead of throwing.
                dataDic[key] = dataList[i];
            }
        }
    }

    public T GetData<T>(object key) where T : class
    {
        T result = null;
        // The key must be a boxed int; any other type throws on this cast.
        int uid = (int)key;
        if (dataDic != null && dataDic.ContainsKey(uid))
        {
            result = dataDic[uid] as T;
        }

        return result;
    }

    public List<T> GetDataList<T>() where T : class
    {
        List<T> result = null;
        if (dataList != null)
        {
            result = dataList as List<T>;
        }

        return result;
    }
}
