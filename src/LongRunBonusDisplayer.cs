/*
 * Shows one long-run bonus as a tile the player holds down to invest orbs. A press starts a timed
 * repeat that moves orbs from the player's money into the bonus, bobs the tile and plays a sound
 * scrubbed to current progress; release or drag stops it and saves. When a level fills, the repeat
 * stops and a level-up tween sequence runs, ending in the next level's values or the MAX display.
 * Each refresh rereads the invested total from LongRunProgression.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LongRunBonusDisplayer : MonoBehaviour, IBeginDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Read by TryStartAddingOrbs; off during the level-up animation and for good once the bonus is
    /// maxed.
    /// </summary>
    public bool IsActive = true;

    public LongRunBonusType DisplayedBonusType;
    public LongRunBonus BonusToDisplay;

    public Text ProgressText;
    public Text LevelText;
    public Text BonusDescriptionText;
    public Slider ProgressSlider;

    public AudioSource AddSound;

    protected int alreadyInvestedAmount;
    protected int cumulatedPreviousLevels;

    protected float OrbAddFrequency;
    protected int OrbAddAmount;
    protected int NextLevelAmount;

    public GameObject LEVELUP;
    public GameObject NORMAL;
        
    public AudioClip LevelUpSound;
    public ParticleSystem LevelUpSystem;

    private int addedOrbs;
    private int realamount;
    private int ltid = -1;
    private float restLocalY;
    
    public Material maxedOutMaterial;

    void Start()
    {
        NORMAL.SetActive(true);
        LEVELUP.SetActive(false);

        BonusToDisplay = LongRunManager.Instance.GetLongRunBonusFromType(DisplayedBonusType);

        alreadyInvestedAmount = LongRunProgression.GetInvestedAmount(DisplayedBonusType);

        if (BonusToDisplay == null)
        {
            Debug.LogError("Error getting Long Run Bonus");
            return;
        }

        // Both branches run the same initialisation; the maxed one then overwrites the texts and
        // slider with the MAX display.
        if(BonusToDisplay.MaxedOut(alreadyInvestedAmount))
        {
            InitializeValuesForCurrentLevel(true, true);
            DisplayMAXEDState();
        }
        else
        {
            InitializeValuesForCurrentLevel (true, true);
        }
    }

    public void InitializeValuesForCurrentLevel(bool updateProgress, bool updateSlider)
    {
        alreadyInvestedAmount = LongRunProgression.GetInvestedAmount(DisplayedBonusType);

        NextLevelAmount = BonusToDisplay.NextLevelAmount(alreadyInvestedAmount);

        // Spreads one level's orbs over the add sound's length: a 2 s clip and a 100-orb level
        // give one orb every 0.02 s.
        OrbAddFrequency = AddSound.clip.length / BonusToDisplay.NextLevelAmount(alreadyInvestedAmount);
        OrbAddAmount = 1;

        // A tick may not be shorter than the per-orb sound, so the interval is raised and each
        // tick moves more orbs. With a 0.1 s orb sound the example above becomes 0.1 s and
        // OrbAddAmount = ceil(100 / 2 * 0.1) = 5, so 20 ticks still fill the level over the 2 s
        // clip.
        if (OrbAddFrequency < SoundManager.Instance.AddMoneySound.length)
        {
            OrbAddFrequency = SoundManager.Instance.AddMoneySound.length;

            OrbAddAmount = Mathf.CeilToInt((float)NextLevelAmount / AddSound.clip.length * OrbAddFrequency);
        }

        LevelText.text = "LVL." + BonusToDisplay.GetCurrentLevel(alreadyInvestedAmount).ToString();

        BonusDescriptionText.text = BonusToDisplay.DescriptionLocalized.Replace("X", BonusToDisplay.GetNextReward(alreadyInvestedAmount).ToString());

        UpdateDiplayedInformations(updateProgress, updateSlider);
    }

    public void UpdateDiplayedInformations()
    {
        UpdateDiplayedInformations (true, true);
    }

    public void UpdateDiplayedInformations(bool updateProgress, bool updateSlider)
    {
        alreadyInvestedAmount = LongRunProgression.GetInvestedAmount(DisplayedBonusType);

        cumulatedPreviousLevels = BonusToDisplay.CumulatedAmountPreviousLevels(alreadyInvestedAmount);
        if (updateProgress) 
        {
            ProgressText.text = (alreadyInvestedAmount - cumulatedPreviousLevels).ToString() + "/" + NextLevelAmount.ToString ();
        }

        if (updateSlider) 
        {
            ProgressSlider.value = BonusToDisplay.GetCurrentProgress(alreadyInvestedAmount);
        }

    }

    /// <summary>
    /// Both halves swap scale over 0.25 s, then particles and drums start and the rest is timed on
    /// the drum clip. The level text grows for 40% and 10% of its length, takes the new number, and
    /// shrinks back over 10% more, while the second part is invoked by name when the drums end.
    /// </summary>
    public void PlayLevelUpAnimation(bool max) {
        LEVELUP.transform.localScale = Vector3.zero;
        LEVELUP.SetActive(true);
        IsActive = false;
        SoundManager.Instance.Play(this.LevelUpSound);

        LeanTween.scale(NORMAL, Vector3.zero, 0.25f);
        LeanTween.scale(LEVELUP, Vector3.one, 0.25f).setOnComplete((object w) => {

            this.LevelUpSystem.Play();
            var drums = SoundManager.Instance.EpicDrums;
            SoundManager.Instance.Play(drums);
            if (max) {
                Invoke("levelUpAnimPart2_MAX", drums.length);
            } else {
                Invoke("levelUpAnimPart2", drums.length);
                LeanTween.value(gameObject, updateSlider, 1, 0, drums.length);
            }

            LeanTween.scale(LevelText.gameObject, new Vector3(1.25f, 1.25f, 1.25f), drums.length * 0.4f).setOnComplete((object q) => {
                LeanTween.scale(LevelText.gameObject, new Vector3(1.4f, 1.4f, 1.4f), drums.length * 0.1f).setOnComplete((object y) => {
                    LevelText.text = "LVL." + BonusToDisplay.GetCurrentLevel(alreadyInvestedAmount).ToString();
                    LeanTween.scale(LevelText.gameObject, Vector3.one, drums.length * 0.1f);
                });
            });
        });
    }

    public void updateSlider(float v) {
        ProgressSlider.value = v;
    }


    /// <summary>
    /// Invoked by name, so a rename breaks the level-up. Presses are accepted again and the next
    /// level is loaded only after the swap back finishes.
    /// </summary>
    public void levelUpAnimPart2() {
        LeanTween.scale(NORMAL, Vector3.one, 0.25f);
        LeanTween.scale(LEVELUP, Vector3.zero, 0.25f).setOnComplete((object w) => {
            IsActive = true;
            LEVELUP.SetActive(false);
            LevelUpSystem.Pause();
            ProgressText.text = 0.ToString () + "/" + NextLevelAmount.ToString ();
            InitializeValuesForCurrentLevel(true, true);
        });
    }
    
    /// <summary>
    /// Leaves IsActive off and recaches rewards so the maxed reward takes effect at once.
    /// </summary>
    public void levelUpAnimPart2_MAX() {
        LeanTween.scale(NORMAL, Vector3.one, 0.25f);
        LeanTween.scale(LEVELUP, Vector3.zero, 0.25f).setOnComplete((object w) => {
            LEVELUP.SetActive(false);
            LevelUpSystem.Pause();
            DisplayMAXEDState();
            LongRunManager.Instance.CacheCurrentRewards();
        });
    }


    /// <summary>
    /// The 0.3 s delay makes a short tap invest nothing: a release before it fires cancels the
    /// pending StartAddingOrbs.
    /// </summary>
    public void TryStartAddingOrbs()
    {
        if (IsActive)
        {
            Invoke("StartAddingOrbs", 0.3f);
        }
    }

    public void StartAddingOrbs()
    {
        // Cancelling first keeps a second hold from doubling the orb rate.
        CancelInvoke ("AddOrbToBonus");
        addedOrbs = 0;

        // Starts the clip at the slider's fraction, so a half-filled level resumes halfway through
        // the sound.
        AddSound.time = ProgressSlider.value * AddSound.clip.length;
        AddSound.Play();
        restLocalY = this.transform.localPosition.y;
        ltid = LeanTween.moveLocalY(gameObject, restLocalY + 5f, OrbAddFrequency).setLoopPingPong().id;
        // The zero delay moves the first orbs at once.
        InvokeRepeating("AddOrbToBonus", 0f, OrbAddFrequency);

    }

    /// <summary>
    /// Runs on release, on drag start, when money runs out and on level-up, even if nothing was
    /// added; it refreshes cached rewards and the player's speed, then saves both money and
    /// progression.
    /// </summary>
    public void StopAddingOrbs()
    {
        CancelInvoke ("StartAddingOrbs");
        CancelInvoke ("AddOrbToBonus");
        // A hold stopped mid-bob puts the tile back where its bobbing started.
        if (LeanTween.isTweening(ltid))
            transform.localPosition = new Vector3(transform.localPosition.x, restLocalY, transform.localPosition.z);
        LeanTween.cancel(ltid);

        AddSound.Stop();
        LongRunManager.Instance.CacheCurrentRewards();
        PlayerControl.Instance.UpdateMovementSpeedFromLongRunBonus();
        UserCollection.Instance.Save();
        LongRunProgression.Save();
    }

    /// <summary>
    /// Each tick clamps the amount to what completes the level, then to the money held. With 95 of
    /// 100 already in the level and OrbAddAmount 10, overflow is 5 and realamount is min(10, 5) =
    /// 5; with 50 in, overflow is -40 and all 10 move.
    /// </summary>
    public void AddOrbToBonus()
    {
        SoundManager.Instance.Play(SoundManager.Instance.AddMoneySound);

        addedOrbs++;

        var alreadyinvested_and_orbs_to_add = alreadyInvestedAmount - cumulatedPreviousLevels + OrbAddAmount;
        var overflow = alreadyinvested_and_orbs_to_add - NextLevelAmount;
        realamount = Mathf.Min(OrbAddAmount, OrbAddAmount - overflow);

        var current_orb_amount = UserCollection.Instance.CurrentMoney;

        if (current_orb_amount == 0) {
            StopAddingOrbs();
            OverlayMoneyWidget.Instance.ShakeMoneyWidget();
        } else {
            if (current_orb_amount < realamount) {
                realamount = current_orb_amount;
            }

            // Since realamount was clamped to the remainder, reaching the level size here means
            // the level is exactly full.
            if (alreadyInvestedAmount - cumulatedPreviousLevels + realamount >= NextLevelAmount) {
                LongRunManager.AddToInvestedAmount(DisplayedBonusType, realamount);

                alreadyInvestedAmount = LongRunProgression.GetInvestedAmount(DisplayedBonusType);

                // Taken from one below the new total, unlike UpdateDiplayedInformations, which
                // passes the total itself.
                cumulatedPreviousLevels = BonusToDisplay.CumulatedAmountPreviousLevels(alreadyInvestedAmount - 1);
                ProgressText.text = (alreadyInvestedAmount - cumulatedPreviousLevels).ToString() + "/" + NextLevelAmount.ToString ();

                var max = BonusToDisplay.MaxedOut(alreadyInvestedAmount);
                PlayLevelUpAnimation(max);

                StopAddingOrbs();

                Social.ReportProgress ("ACHIEVEMENT_LONG_RUN_LEVEL_UP_ID", 100.0f, null);
            }
            else {
                LongRunManager.AddToInvestedAmount (DisplayedBonusType, realamount);
                UpdateDiplayedInformations ();
            }
        }
    }

    /// <summary>
    /// Turns presses off for good and pins the texts and slider to the bonus total; the achievement
    /// is reported each time this runs, including every Start of a maxed tile.
    /// </summary>
    public void DisplayMAXEDState()
    {
        IsActive = false;
        LevelText.material = maxedOutMaterial;
        LevelText.text = "MAX";
        ProgressText.text = BonusToDisplay.TotalAmount.ToString() + "/" + BonusToDisplay.TotalAmount.ToString();
        ProgressSlider.value = 1f;

        Social.ReportProgress ("ACHIEVEMENT_LONG_RUN_LEVEL_MAX_ID", 100.0f, null);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        StopAddingOrbs();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TryStartAddingOrbs();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        StopAddingOrbs();

    }
}
