/*
 * Fills one save-slot button with save details or an empty state. Init first resets every text and
 * panel. Given a character name, it shows the slot number, the in-game day and month, the real
 * save time in local time, an optional portrait, and a border that differs for new game plus.
 * Otherwise it shows a numbered no-data label with the default border. It then toggles the
 * difficulty star and replaces the click listener so a click calls LoadGame.OnClickSlot with this
 * slot's id.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ObriTro;

public class SlotComponentsHolder : MonoBehaviour
{
    private int slotNo;

    [SerializeField] private Text charaName;
    [SerializeField] private Text date;

    [SerializeField] private GameObject imgPanel;
    [SerializeField] private Image grillImg;

    [SerializeField] private Text rTime;
    [SerializeField] private Text rDate;
    [SerializeField] private Text noDataText;
    [SerializeField] private Text slotNoText;
    [SerializeField] private GameObject starDifficulty;

    [SerializeField] private List<Sprite> chibiSprites;
    [SerializeField] private Image borderImage;
    [SerializeField] private Sprite NewGameSprite;
    [SerializeField] private Sprite NewGameHighlightedSprite;
    [SerializeField] private Sprite NewGamePlusSprite;
    [SerializeField] private Sprite NewGamePlusHighlightedSprite;
    [SerializeField] private Text NGPlusText;

    private Button _btn;
    /// <summary>
    /// Found in Awake by searching parents, so the slot must be instantiated under a LoadGame.
    /// </summary>
    private LoadGame _loadGame;

    private void Awake()
    {
        _loadGame = GetComponentInParent<LoadGame>();
        _btn = GetComponent<Button>();
    }

    public void Init(int slotId, int secondSinceEpoch, string _charaName = "", string _month = "", string _day = "", string _grill = null, bool isNormalMode = false, bool isNewGamePlus = false)
    {
        slotNoText.gameObject.SetActive(false);
        imgPanel.gameObject.SetActive(false);
        noDataText.enabled = false;
        charaName.text = "";
        date.text = "";
        rDate.text = "";
        rTime.text = "";

        // Stored zero-based, so slot id 7 becomes 6.
        slotNo = slotId - 1;

        // An empty name is the only signal for an empty slot; LoadGame passes no name for slots
        // without data, so the defaults apply.
        if (_charaName != "")
        {
            slotNoText.gameObject.SetActive(true);
            slotNoText.text = slotId.ToString();
            charaName.text = _charaName;

            int month, day;
            // Unparseable month or day text yields 0.
            int.TryParse(_month, out month);
            int.TryParse(_day, out day);

            MedivalDateTime time = new MedivalDateTime(month, day,
                9, 0);

            // Day and month are displayed plus one, so the stored values are zero-based; month 2,
            // day 4 displays as day 5, month 3.
            date.text = time.GetCurrentDayString(false) + " " + (time.Day + 1) 
                + ", " + LocalizationService.Instance.GetLocalizedText("monthText") + " " + (time.Month + 1);

            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Converts Unix seconds to a UTC DateTime, then to the machine's local time zone.
            dtDateTime = dtDateTime.AddSeconds(Convert.ToDouble(secondSinceEpoch));
            dtDateTime = TimeZone.CurrentTimeZone.ToLocalTime(dtDateTime);

            // hh:mm tt gives a 12-hour clock with an AM or PM designator; for example, 14:05
            // displays as 02:05 PM under an English culture.
            string strDate = string.Format("{0:hh:mm tt}", dtDateTime);

            rDate.text = dtDateTime.Date.ToShortDateString();
            rTime.text = strDate;

            if (_grill != null)
            {
                imgPanel.gameObject.SetActive(true);
                // Find matches the sprite's name exactly; no match leaves the portrait sprite
                // null.
                grillImg.sprite = chibiSprites.Find(x => x.name == _grill);
            }

            if (isNewGamePlus)
            {
                borderImage.sprite = NewGamePlusSprite;
                // Pressed, highlighted and selected all use the highlighted variant, so controller
                // selection looks the same as hover.
                SpriteState ngPlusState = new SpriteState
                {
                    pressedSprite = NewGamePlusHighlightedSprite,
                    highlightedSprite = NewGamePlusHighlightedSprite,
                    selectedSprite = NewGamePlusHighlightedSprite
                };
                _btn.spriteState = ngPlusState;
                NGPlusText.gameObject.SetActive(true);
            } else
            {
                borderImage.sprite = NewGameSprite;
                SpriteState defState = new SpriteState
                {
                    pressedSprite = NewGameHighlightedSprite,
                    highlightedSprite = NewGameHighlightedSprite,
                    selectedSprite = NewGameHighlightedSprite
                };
                _btn.spriteState = defState;
                NGPlusText.gameObject.SetActive(false);
            }
        }
        else
        {
            noDataText.enabled = true;
            noDataText.text = LocalizationService.Instance.GetLocalizedText("slotText") + " " + slotId.ToString();

            borderImage.sprite = NewGameSprite;
            // Empty slots reset the border and hide the new game plus label, because the same slot
            // object is refilled on every page change.
            SpriteState defState = new SpriteState
            {
                pressedSprite = NewGameHighlightedSprite,
                highlightedSprite = NewGameHighlightedSprite,
                selectedSprite = NewGameHighlightedSprite
            };
            _btn.spriteState = defState;
            NGPlusText.gameObject.SetActive(false);
        }

        starDifficulty.SetActive(isNormalMode);
        // Old listeners are removed first because Init runs again on each refresh; without this,
        // one click would call OnClickSlot once for every refresh.
        _btn.onClick.RemoveAllListeners();
        _btn.onClick.AddListener(() => {
            _loadGame.OnClickSlot(slotId);
        });
    }
}
