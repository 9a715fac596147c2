using System;
using SimpleJSON;
using Xunit;

public class SimpleJsonTests
{
    [Fact]
    public void ClientSettingParsesNestedValuesAndCreatesMissingKeys()
    {
        JSONNode setting = JSON.Parse(" {\"music\": true, \"volume\": 0.5, \"lang\": \"zh\\u4e2d\\/\",\n \"list\": [1, [2, \"x\"], {}], \"sub\": {\"a\": -3}} ");
        Assert.True(setting["music"].AsBool);
        Assert.Equal(0.5f, setting["volume"].AsFloat);
        Assert.Equal("zh中/", (string)setting["lang"]);
        Assert.Equal(3, setting["list"].Count);
        Assert.Equal("x", setting["list"][1][1].Value);
        Assert.Equal(-3, setting["sub"]["a"].AsInt);
        // Parsing ToString's output again gives the same text.
        Assert.Equal(setting.ToString(), JSON.Parse(setting.ToString()).ToString());
        // Non-ASCII text and its inner space survive a round trip through ToString("").
        Assert.Equal("狼 人", JSON.Parse(JSON.Parse("{\"sub\": {\"name\": \"狼 人\"}}").ToString(""))["sub"]["name"].Value);

        // A missing key is null and empty; writing through it creates it, nested ones too.
        Assert.True(setting["none"] == null);
        Assert.Null((string)setting["none"]);
        Assert.Equal(0, setting["none"].AsInt);
        // Reading a missing key does not add it, so the count stays at the five parsed keys.
        Assert.Equal(5, setting.Count);
        setting["none"]["deep"].AsInt = 7;
        setting["arr"].Add("v");
        Assert.Equal(7, setting["none"]["deep"].AsInt);
        Assert.Equal("v", setting["arr"][0].Value);
        Assert.True(setting["none"] != null);

        // A missing colon and an empty array element both throw FormatException.
        Assert.Throws<FormatException>(() => JSON.Parse("{\"a\" 1}"));
        Assert.Throws<FormatException>(() => JSON.Parse("[1,,2]"));
    }
}
