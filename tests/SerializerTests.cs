/*
 * Checks Serializer on a small type as a JSON string and as a binary file read back as a resource,
 * and checks that Splash hands over to InGame with Level1.
 */
using System;
using System.IO;
using BattleGroup.Helpers;
using UnityEngine;
using Xunit;

public class SerializerTests
{
    [Serializable]
    public class Sample
    {
        public string Name;
        public int[] Values;
    }

    [Fact]
    public void JsonRoundTrip()
    {
        string json = Serializer.Serialize(new Sample { Name = "Level1", Values = new[] { 3, 5 } });
        Sample back = Serializer.DeserializeString<Sample>(json);
        Assert.Equal("Level1", back.Name);
        Assert.Equal(new[] { 3, 5 }, back.Values);
    }

    [Fact]
    public void BinaryFileReadBackAsResource()
    {
        // The file is written under Resources next to the test binaries so DeserializeResource
        // finds it by bare name; it is removed before the asserts.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "SerializerTest.bytes");
        Serializer.Serialize(new Sample { Name = "Binary", Values = new[] { 7 } }, file);
        Sample back = Serializer.DeserializeResource<Sample>("SerializerTest");
        File.Delete(file);
        Assert.Equal("Binary", back.Name);
        Assert.Equal(new[] { 7 }, back.Values);
    }

    [Fact]
    public void SplashLoadsLevel1InGame()
    {
        Play.Start("Splash");
        Play.Run("wait 2");
        Assert.Equal("InGame", Application.loadedLevelName);
        Assert.Equal("Level1", PlayerPrefHelper.LevelName);
    }
}
