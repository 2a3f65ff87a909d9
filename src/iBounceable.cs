// base interface for all bounceable characters

public interface iBounceable
{
    int BounceLimit { get; set; }
    int CurrentBounces { get; set; }
    BounceCharacterCommand SourceBounceCommand { get; set; }

    /// <summary>
    /// Takes the bounce limit and the originating command, which match the BounceLimit and
    /// SourceBounceCommand properties; both Done callbacks receive the Fungus character.
    /// </summary>
    void InitTween(int bounceLimit, BounceCharacterCommand source);
    void JumpUpDone(Fungus.Character chara);
    void BounceDone(Fungus.Character chara);
}
