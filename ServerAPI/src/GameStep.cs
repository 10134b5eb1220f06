/*
 * Game steps numbered 1 LoadingStarted through 8 GameStarted; explicit values keep each number
 * fixed.
 */
namespace Braredex.Vikings.Server.API
{
    public enum GameStep
    {
        Undefined=0,
        LoadingStarted=1,
        LoadingFinished=2,
        WelcomeScreen=3,
        IntroStarted=4,
        IntroFinished=5,
        TutorialStarted=6,
        TutorialFinished=7,
        GameStarted=8
    }
}
