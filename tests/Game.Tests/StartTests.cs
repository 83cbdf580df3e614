using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsInitializationAfterItsFades()
    {
        Run.Start("Splash", 1.5f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        for (int i = 0; i < 36 && SceneManager.GetActiveScene().name == "Splash"; i++)
            Engine.Step();
        Assert.Equal("000_Initialization", SceneManager.GetActiveScene().name);
    }
}
