/*
 * Whenever this object is enabled, it gives its Button a sprite set for the configured spot,
 * applying the normal sprite directly and the others as state sprites.
 */
using UnityEngine;
using UnityEngine.UI;
public class SlottedChibiSpriteLoader : MonoBehaviour
{ 
    [SerializeField] private SpotDistance spot;
    [SerializeField] private SelectableSpritesData chibiSprite;
    private Sprite selectedNormalSprite, selectedHighlightedSprite, selectedDisabledSprite;
    private Button chibiButton;
    private void OnEnable()
    {
        chibiButton = GetComponent<Button>();
        // Without a Button component nothing is loaded.
        if (chibiButton )
        {
            chibiButton.spriteState = GetButtonState();
            chibiButton.image.sprite = selectedNormalSprite;
        }
    }

    /// <summary>
    /// LoadSprites runs first because it fills the three sprite fields by reference; the
    /// highlighted sprite serves the pressed, highlighted and selected states.
    /// </summary>
    public SpriteState GetButtonState()
    {
        LoadSprites();
        return new SpriteState
        {
            pressedSprite = selectedHighlightedSprite,
            highlightedSprite = selectedHighlightedSprite,
            disabledSprite = selectedDisabledSprite,
            selectedSprite = selectedHighlightedSprite
        };
    }

    public void LoadSprites()
    {
        chibiSprite.LoadSprites(ref selectedNormalSprite, ref selectedHighlightedSprite, ref selectedDisabledSprite, spot);
    }
}
