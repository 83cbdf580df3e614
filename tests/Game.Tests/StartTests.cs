/*
 * xUnit tests that start the game from the Splash scene through Run.Start and Engine.Step, check
 * which scene becomes active, and check that SecureManager's encrypt and decrypt calls give back
 * their input.
 */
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
        // The loop stops when the scene changes or after 36 steps, so the test ends and fails
        // rather than hanging.
        for (int i = 0; i < 36 && SceneManager.GetActiveScene().name == "Splash"; i++)
            Engine.Step();
        Assert.Equal("000_Initialization", SceneManager.GetActiveScene().name);
    }

    // No server answers: the offline fallback logs the user in, and the intro is loaded.
    [Fact]
    public void StartReachesIntroLoggedInWithoutServer()
    {
        Run.Start("Splash", 6);
        Assert.Equal("001_Intro", SceneManager.GetActiveScene().name);
        Assert.True(Singleton<User>.Instance.login);
    }

    [Fact]
    public void SecureManagerEncodingRoundTrips()
    {
        // The input mixes non-ASCII letters, a space and the characters +, / and =. A negative int
        // is checked as well.
        Assert.Equal("몽당 id+/=", SecureManager.TotalDecrypt(SecureManager.TotalEncrypt("몽당 id+/=")));
        Assert.Equal(-42, SecureManager.TotalDecryptToInt(SecureManager.TotalEncrypt(-42)));
    }
}
