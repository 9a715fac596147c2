using System;
using SimpleJSON;
using Xunit;

public class SimpleJsonTests
{
    [Fact]
    public void AlbumPhotosWriteAndReadBack()
    {
        // Built as GameBackend.RequestChangePictures builds it.
        JSONArray jsonArray = new JSONArray();
        for (int i = 0; i < 2; i++)
        {
            JSONClass jsonClass = new JSONClass();
            jsonClass["index"].AsInt = i;
            jsonClass["State"].AsInt = i + 1;
            jsonClass["URL"] = "http://127.0.0.1/p" + i + ".jpg";
            jsonArray.Add(jsonClass);
        }
        string text = jsonArray.ToString();
        Assert.Equal("[ {\"index\":0, \"State\":1, \"URL\":\"http://127.0.0.1/p0.jpg\"}, {\"index\":1, \"State\":2, \"URL\":\"http://127.0.0.1/p1.jpg\"} ]", text);

        JSONNode back = JSON.Parse(text);
        Assert.IsType<JSONArray>(back);
        Assert.Equal(2, back.Count);
        Assert.Equal(1, back[1]["index"].AsInt);
        Assert.Equal(2, back[1]["State"].AsInt);
        Assert.Equal("http://127.0.0.1/p1.jpg", back[1]["URL"].Value);
    }

    [Fact]
    public void ChatExpandRoundTripsWithEscapes()
    {
        // Built as ChatSendUI.Expand builds it.
        JSONClass expandModel = new JSONClass();
        expandModel["chatChannel"].AsInt = 2;
        expandModel["uid"].AsInt = 10001;
        expandModel["Name"] = "狼\"人\\杀\n";
        expandModel["portrait"] = "";
        expandModel["sex"].AsInt = 1;

        JSONNode back = JSON.Parse(expandModel.ToString());
        Assert.Equal(5, back.Count);
        Assert.Equal(2, back["chatChannel"].AsInt);
        Assert.Equal(10001, back["uid"].AsInt);
        Assert.Equal("狼\"人\\杀\n", back["Name"].Value);
        Assert.Equal("", back["portrait"].Value);
        Assert.Equal(expandModel.ToString(), back.ToString());
    }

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
        Assert.Equal(setting.ToString(), JSON.Parse(setting.ToString()).ToString());

        // A missing key is null and empty; writing through it creates it, nested ones too.
        Assert.True(setting["none"] == null);
        Assert.Null((string)setting["none"]);
        Assert.Equal(0, setting["none"].AsInt);
        Assert.Equal(5, setting.Count);
        setting["none"]["deep"].AsInt = 7;
        setting["arr"].Add("v");
        Assert.Equal(7, setting["none"]["deep"].AsInt);
        Assert.Equal("v", setting["arr"][0].Value);
        Assert.True(setting["none"] != null);

        Assert.Throws<FormatException>(() => JSON.Parse("{\"a\" 1}"));
        Assert.Throws<FormatException>(() => JSON.Parse("[1,,2]"));
    }
}
