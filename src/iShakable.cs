// base interface for all shakable characters

public interface iShakable
{
    ShakeCharacterCommand SourceShakeCommand { get; set; }

    /// <summary>
    /// Takes the shake command that starts the tween, which matches the SourceShakeCommand
    /// property.
    /// </summary>
    void InitTween(ShakeCharacterCommand source);
    void OnShakeComplete();
}
