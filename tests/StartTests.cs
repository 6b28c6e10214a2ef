using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void DataDownloadLoadsFirstWithNoException()
    {
        using var game = Game.Start();
        Assert.Equal("DataDownload", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.exceptions);
    }
}
