/*
 * A first launch in a temp folder starts with sound on, a best of 0 and no stored sign-in cancel.
 * The test changes all three and quits to save them. A second launch in the same folder reads them
 * back. The test then overwrites the save with a list instead of the game's data, and Load throws
 * a SerializationException.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void SavedOnQuitAndReadBackAtTheNextStart()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Game.Boot(folder);
        Engine.Run(0.1f);
        PlayerDataController data = PlayerDataController.PlayerData;
        Assert.True(data.GetSoundState());
        Assert.Equal(0, data.GetHighScore());
        Assert.False(data.GetGooglePlayCancelState());

        data.UpdateScoreToSave(12);
        data.SetSoundState(false);
        data.SetGooglePlayCancelState(true);
        Application.Quit();

        Game.Boot(folder);
        Engine.Run(0.1f);
        data = PlayerDataController.PlayerData;
        Assert.Equal(12, data.GetHighScore());
        Assert.False(data.GetSoundState());
        Assert.True(data.GetGooglePlayCancelState());

        using (FileStream file = File.Create(Path.Combine(folder, "GameData.dat")))
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<int> { 1 });
        Assert.Throws<SerializationException>(() => data.Load());
    }
}
