using System;
using com.calitha.goldparser;
using Xunit;

/// <summary>The story conditions: MyParser over the grammar that ships in StreamingAssets and the VN variables.</summary>
public class ParserTests
{
    private static bool Parse(string condition) { return MyParser.Instance.Parse(condition); }

    private static void Variables()
    {
        Boot.MainMenu();
        MyParser.InitParser();
        VNDataManager.Instance.SetData("gold", 10);
        VNDataManager.Instance.SetData("met", 1);
        VNDataManager.Instance.SetData("no", 0);
    }

    [Fact]
    public void ConditionsCompareVariablesWithIntegers()
    {
        Variables();

        Assert.True(Parse("gold = 10 && met"));
        Assert.True(Parse("gold > 9 && gold >= 10 && gold < 11 && gold <= 10"));
        Assert.False(Parse("gold > 10 || gold < 10 || gold = 11"));
        Assert.True(Parse("!(gold = 3) && !unset && !no"));
    }

    [Fact]
    public void AndAndOrShareOneLevelLeftToRight()
    {
        Variables();

        Assert.False(Parse("met || met && no"));
        Assert.True(Parse("no && met || met"));
        Assert.True(Parse("met || (met && no)"));
        Assert.False(Parse("!met || met && no"));
    }

    [Fact]
    public void BadConditionsAreFalseAndAVariableThatIsNoNumberThrows()
    {
        Variables();
        VNDataManager.Instance.SetData("name", "Lance");

        Assert.False(Parse("gold ="));
        Assert.False(Parse("gold # 10"));
        Assert.Throws<FormatException>(() => Parse("name = 1"));
    }
}
