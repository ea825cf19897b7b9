/*
 * Checks config loading: a table read from the repository data is looked up by key, and a row that
 * fails to parse is dropped while the other rows load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TableFromDataIsLookedUpByItsKey()
    {
        Engine.dataPath = Repo.Data;
        var table = ConfigManager.GetConfig<ConfigBattleParamSetting>();
        Assert.Equal(1f, table.GetLine("KnifeAutoAim").value);
        Assert.Null(table.GetLine("NoSuchKey"));
    }

    [Fact]
    public void RowThatDoesNotParseIsSkippedAndTheRestLoad()
    {
        var table = ScriptableObject.CreateInstance<ConfigQuality>();
        // "far" does not parse and is skipped, while the row of 7s loads. That makes five rows,
        // the file's four plus this one, with 7 in LowBoneWeightDis.
        table.Load(File.ReadAllText(Path.Combine(Repo.Data, "Config", "ConfigQuality.txt")) + "\nfar\t1\t2\t3\t4\t5\t6\n7\t7\t7\t7\t7\t7\t7\n");
        Assert.Equal(5, table.m_dataArr.Length);
        Assert.Equal(150f, table.m_dataArr[0].CullDisBattleEffect);
        Assert.Equal(7, table.m_dataArr[4].LowBoneWeightDis);
    }
}
