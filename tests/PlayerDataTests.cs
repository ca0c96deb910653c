using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerDataTests
{
    static PlayerDataController Launch(string folder)
    {
        Engine.Reset();
        Application.persistentDataPath = folder;
        Engine.AddScene("Data", () =>
        {
            new GameObject().AddComponent<PlayerDataController>();
            new GameObject().AddComponent<GooglePlayController>();
        });
        Application.LoadLevel(0);
        Engine.Run(0.1f);
        GooglePlayController.Instance.Init();
        return PlayerDataController.PlayerData;
    }

    [Fact]
    public void SavedOnQuitAndReadBackAtTheNextStart()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        PlayerDataController data = Launch(folder);
        Assert.True(data.GetSoundState());
        Assert.Equal(0, data.GetHighScore());
        Assert.False(data.GetGooglePlayCancelState());

        data.UpdateScoreToSave(12);
        data.SetSoundState(false);
        data.SetGooglePlayCancelState(true);
        Application.Quit();

        data = Launch(folder);
        Assert.Equal(12, data.GetHighScore());
        Assert.False(data.GetSoundState());
        Assert.True(data.GetGooglePlayCancelState());

        using (FileStream file = File.Create(Path.Combine(folder, "GameData.dat")))
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<int> { 1 });
        Assert.Throws<SerializationException>(() => data.Load());
    }
}
