/*
 * Applies template rows pushed at runtime to the BaseData instance given at construction. Each
 * UpdateDataTemplate overload passes its array and an id-matching predicate to updateRow, then
 * stores the array that comes back on BaseData.
 */
using System;
using Net.Model;

/// <summary>
/// 服务器推送的模板数据：按 id 替换 BaseData 中的同 id 行，没有则追加
/// </summary>
public class GameBaseDataManager
{
    #region field attribute

    private readonly BaseData _baseData;

    #endregion

    public GameBaseDataManager(BaseData baseData)
    {
        _baseData = baseData;
    }

    #region method

    public void UpdateDataTemplate(t_activity_notice_templete template)
    {
        _baseData.t_activity_notice_templete_List = updateRow(_baseData.t_activity_notice_templete_List, template, p => p.id == template.id);
    }

    public void UpdateDataTemplate(t_time_templete template)
    {
        _baseData.t_time_templete_List = updateRow(_baseData.t_time_templete_List, template, p => p.id == template.id);
    }

    public void UpdateDataTemplate(t_activity_new_templete template)
    {
        _baseData.t_activity_new_templete_List = updateRow(_baseData.t_activity_new_templete_List, template, p => p.id == template.id);
    }

    public void UpdateDataTemplate(t_activity_templete template)
    {
        _baseData.t_activity_templete_List = updateRow(_baseData.t_activity_templete_List, template, p => p.id == template.id);
    }

    private T[] updateRow<T>(T[] list, T template, Predicate<T> isSameRow) where T : class
    {
        int index = Array.FindIndex(list, isSameRow);
        // A match is overwritten in place and the same array is returned; only the first row with
        // that id is replaced.
        if (index >= 0)
        {
            list[index] = template;
            return list;
        }
        // With no match the template goes through Combine, which yields a different array; that is
        // why every caller assigns the result back.
        return list.Combine(new T[] { template });
    }

    #endregion
}
