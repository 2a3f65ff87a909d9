using UnityEngine;
using Fungus;

/// <summary>
/// Sits on a VN character and answers the bounce and shake tweens that the commands start on it:
/// a bounce jumps up and down its number of times, then both hand the end back to their command.
/// </summary>
public class CharacterTweenHandler : MonoBehaviour, iBounceable, iShakable
{
    public int BounceLimit { get; set; }
    public int CurrentBounces { get; set; }
    public BounceCharacterCommand SourceBounceCommand { get; set; }
    public ShakeCharacterCommand SourceShakeCommand { get; set; }

    public void InitTween(int bounceLimit, BounceCharacterCommand source)
    {
        BounceLimit = bounceLimit;
        CurrentBounces = 0;
        SourceBounceCommand = source;
    }

    public void JumpUpDone(Character chara)
    {
        SourceBounceCommand.CreateAndDoJumpDownTween();
    }

    public void BounceDone(Character chara)
    {
        CurrentBounces++;
        if (CurrentBounces < BounceLimit)
            SourceBounceCommand.CreateAndDoJumpUpTween();
        else
            SourceBounceCommand.TweenCompleteCall();
    }

    public void InitTween(ShakeCharacterCommand source)
    {
        SourceShakeCommand = source;
    }

    public void OnShakeComplete()
    {
        SourceShakeCommand.TweenCompleteCall();
    }
}
