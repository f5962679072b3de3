/*
 * Spins a displayed card through random candidates and adds the card shown at stop time to the
 * deck. Space or the toggle button starts and stops the spin, and holding Space repeats the
 * toggle.
 */
using UnityEngine;

public class Roulette : MonoBehaviour
{
    [SerializeField]
    private MaskButton rouletteToggleButton;
    [SerializeField]
    private Card card;

    public static Roulette instance;
    private bool turnning;
    private float pushingSpaceTime;

    void Awake()
    {
        instance = this;
        SetButtonCallBack();
    }


    private void SetButtonCallBack()
    {
        rouletteToggleButton.Button.onClick.AddListener(OnClickToggleButton);
    }

    public void OnClickToggleButton()
    {
        if (turnning)
        {
            RouletteStop();
        }
        else
        {
            RouletteStart();
        }
    }

    private void RouletteStart()
    {
        turnning = true;
        rouletteToggleButton.SetMaskActive(true);
    }

    private void RouletteStop()
    {
        Deck.instance.Add(card.Data);
        rouletteToggleButton.SetMaskActive(false);
        turnning = false;
    }

    /// <summary>
    /// This is not a Unity callback: whoever calls it drives both the spinning and the Space check,
    /// and with no candidates neither runs.
    /// </summary>
    public void CustomUpdate()
    {
        if (MasterData.OptionedCardDataCount() == 0)
        {
            return;
        }
        if (turnning)
        {
            SetRandomCard();
        }
        CheckButton();
    }

    private void SetRandomCard()
    {
        card.SetData(MasterData.GetCardData());
    }

    private void CheckButton()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            pushingSpaceTime += Time.deltaTime;
        }
        else
        {
            pushingSpaceTime = 0;
        }
        // A fresh press toggles at once and clamps the timer back to 0. Holding past 0.5 s
        // toggles, then the timer drops by 0.0625 s, so toggles repeat about 16 times a second and
        // a card is added on every second toggle.
        if (pushingSpaceTime > 0.5f || Input.GetKeyDown(KeyCode.Space))
        {
            OnClickToggleButton();
            pushingSpaceTime = Mathf.Clamp(pushingSpaceTime - 0.0625f, 0, 0.5f);
        }
    }

    /// <summary>
    /// Hides the button and the card when the filters leave no candidates.
    /// </summary>
    public void OnChangedOption()
    {
        bool b = MasterData.OptionedCardDataCount() != 0;
        rouletteToggleButton.gameObject.SetActive(b);
        card.gameObject.SetActive(b);
    }
}
