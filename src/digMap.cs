/*
 * Runs one digging session, either a timed test or an untimed tutorial, chosen by the static
 * Diging.tutorial flag. Start plays a spoken countdown and then sets the static Diging.play flag;
 * Update and the game-event handler do nothing until that flag is set. Fouls and failures arrive
 * as GameEvent notifications, message calls or foul-zone enter/exit calls, and each is turned into
 * a popup by ShowMessage. After 3.5 s, TestCautionResult decides whether the test ends as failed.
 * In the tutorial, ShowTutorial takes the place of the result panel and passes on the collected
 * foul counts.
 */
using UnityEngine;
using System.Collections;

public class digMap : MonoBehaviour
{
    public UILabel laptime;
    public UILabel countdown;
    public GameObject message;
    public GameObject pause;
    public GameObject result;
    public GameObject tutorial;
    public GameObject Upper;
    public GameObject Fore;
    public DigingWarning digingWarning;
    public DigingWarning MessageWarning;
    public DigingBucket bucket;
    public ModeOption option;
    public GameObject topUI;
    public GameObject guide;
    public GameObject guideButton_option;

    /// <summary>
    /// Cleared by OnEnd or when the timer reaches zero; this freezes the countdown display.
    /// </summary>
    private bool updateTime = true;
    /// <summary>
    /// Seconds left in a test, so 240 starts the display at "04:00:00".
    /// </summary>
    private float _laptime = 240.0f;
    private AudioClip TestMode;

    private AudioClip PracticeMode;

    public AudioClip failwhistle;

    /// <summary>
    /// Number of foul zones the machine overlaps right now. OnFoulEnter raises it and OnFoulExit
    /// lowers it; foulTime is the time spent since the first of them was entered.
    /// </summary>
    int foul;
    float foulTime;

    /// <summary>
    /// Counts lever shakes; the first is silent and each later one raises message 9.
    /// </summary>
    int controlShake;
    /// <summary>
    /// Raised by 20 for each pour, flat and finish event; OnEnd branches on it.
    /// </summary>
    public int score;
    int lack_soil;
    /// <summary>
    /// Raised by messages 8 and 9; TestCautionResult ends the test once it reaches 5.
    /// </summary>
    public int mistake;

    /// <summary>
    /// Filled by ShowTutorial in this order: shake, exit, soil, overload. The array is then sent to
    /// the tutorial panel.
    /// </summary>
    public int[] Foul = new int[4];

    int int_foul_shake;
    int int_foul_exit;
    int int_foul_soil;

    AudioClip startment;
    AudioClip numberment;
    AudioClip cautionment;

    public AudioSource audio_;

    /// <summary>
    /// Index of the most recent popup; TestCautionResult and OnEnd read it.
    /// </summary>
    public int test_result_index;

    GameObject Sound;

    void Awake()
    {
        // Subscribing in Awake comes before Start's own DIG_READY notify, so this instance also
        // receives that one.
        GameEvent.notify += OnGameEventNotify;
        // GameObject.Find only finds active objects, and Sound is deactivated later, so it must be
        // looked up here while it is still active.
        Sound = GameObject.Find("Sound");
    }

    void OnDestroy()
    {
        // The delegate is static; without this unsubscribe it would keep calling a destroyed
        // component.
        GameEvent.notify -= OnGameEventNotify;
    }

    IEnumerator Start()
    {
        // Static, so a run reloaded from the pause panel would otherwise start with it still set.
        Diging.play = false;
        Sound.SetActive(true);
        lack_soil = 0;

        GameEvent.notify(GameEvent.TAG.DIG_READY);

        if (Diging.tutorial)
        {
            laptime.text = "--:--:--";
            topUI.SetActive(false);
            guide.SetActive(true);
        }

        // GuideSound skips any clip while another is still playing, so some countdown voices may
        // not be heard.
        if (Diging.tutorial)
        {
            DeviceSound.Instance.source_bgm.clip = Resources.Load("새소리") as AudioClip;
            DeviceSound.Instance.source_bgm.Play();
            GuideSound("DigGuide/Guide_001", true);
        }
        else
        {
            DeviceSound.Instance.source_bgm.clip = Resources.Load("새소리") as AudioClip;
            DeviceSound.Instance.source_bgm.Play();
            guideButton_option.SetActive(false);
            GuideSound("DigTest/Test_001", true);
        }

        // Ready, 3, 2, 1 and Go each last one second, so play starts about 5 s after Start.
        countdown.text = "Ready";
        yield return new WaitForSeconds(1f);

        countdown.text = "3";
        GuideSound("DigTest/Test_007", true);
        yield return new WaitForSeconds(1f);

        countdown.text = "2";
        GuideSound("DigTest/Test_006", true);
        yield return new WaitForSeconds(1f);

        countdown.text = "1";
        // The tutorial has no voice on "1".
        if (Diging.tutorial == false)
        {
            GuideSound("DigTest/Test_005", true);
        }
        yield return new WaitForSeconds(1f);

        NGUITools.PlaySound(failwhistle, DeviceSound.Instance.Effect);

        countdown.text = "Go!!";
        yield return new WaitForSeconds(1f);

        countdown.text = string.Empty;

        Diging.play = true;
    }

    void Update()
    {
        if (Diging.play == false)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause.SetActive(true);
        }

        UpdateLaptime();

        // While inside any foul zone, the warning is shown every frame. foulTime is only reset on
        // a new first entry, not on exit.
        if (0 < foul)
        {
            digingWarning.On();
            foulTime += Time.deltaTime;
            // Fires on the frame that foulTime reaches 3 s, so one stay gives one penalty.
            if (3 <= foulTime && 3 > foulTime - Time.deltaTime)
                StartCoroutine(ShowMessage(12));
        }

        if (message.activeSelf == true && Diging.tutorial == true)
            MessageWarning.On();
    }

    void OnGameEventNotify(GameEvent.TAG tag)
    {
        print(tag);

        if (tag == GameEvent.TAG.DIG_SHAKE)
        {
            // Shakes are ignored entirely when the lever-shake option is off.
            if (option.levershake_on == false)
                return;

            int_foul_shake++;

            controlShake++;
            if (2 <= controlShake)
                StartCoroutine(ShowMessage(9));
        }

        else if (tag == GameEvent.TAG.DIG_POUR)
        {
            score += 20;
        }

        else if (tag == GameEvent.TAG.DIG_FLAT)
        {
            score += 20;
        }
        else if (tag == GameEvent.TAG.DIG_FINISH)
        {
            score += 20;

            // Delayed by one second so the finish is shown before the result or tutorial panel
            // opens.
            Invoke("ClearMessage", 1f);
        }

        else if (tag == GameEvent.TAG.DIG_READY)
        {
            print("DIG_READY");
        }

        else if (tag == GameEvent.TAG.DIG_DIGGING)
        {
            print("DIG_DIGGING");
        }
        else
            print("GameEvent.TAG ERROR!!");
    }

    /// <summary>
    /// In a test, this opens the result panel with OnOpen true as the passing outcome; in the
    /// tutorial, it opens the tutorial panel instead.
    /// </summary>
    void ClearMessage()
    {
        if (Diging.tutorial == false)
        {
            result.SetActive(true);
            Sound.SetActive(false);
            result.SendMessage("OnOpen", true);
            Diging.play = false;
        }
        else
            ShowTutorial(true);
    }

    void OnFail(int index)
    {
        StartCoroutine(ShowMessage(index));
    }

    void OnFailExit()
    {
        if (Diging.tutorial == false)
            return;
        message.SetActive(false);
    }

    /// <summary>
    /// Resetting only when no zone is held keeps the timer running across overlapping zones. For
    /// example: enter A (1, reset), enter B (2), leave A (1), and the timer continues.
    /// </summary>
    void OnFoulEnter()
    {
        if (foul == 0)
            foulTime = 0;
        foul++;
    }

    void OnFoulExit()
    {
        foul--;
    }

    /// <summary>
    /// Stops the timer and hides the pause and message panels first. A score of at least 20 shows
    /// note 14 or 15 for scores of 80 or 100 and then hands over to the tutorial or result logic. A
    /// lower score vibrates the device and loads the "dig_mode" scene.
    /// </summary>
    public void OnEnd()
    {
        updateTime = false;

        pause.SetActive(false);
        message.SetActive(false);


        if (score >= 20)
        {
            if (score == 80)
            {
                StartCoroutine(ShowMessage(14));
            }
            else if (score == 100)
            {
                StartCoroutine(ShowMessage(15));
            }
            ShowTutorial(false);
            TestCautionResult(test_result_index);
        }
        else
        {
            Sound.SetActive(false);
            DeviceVibrate.Play();
            DeviceSound.Instance.source_bgm.Stop();
            Application.LoadLevel("dig_mode");
            DeviceSound.Instance.source_bgm.clip = Resources.Load("M_SS_ Tr01 Good Choice") as AudioClip;
            DeviceSound.Instance.source_bgm.Play();
        }

        Diging.play = false;
    }

    /// <summary>
    /// Each index sets the popup text and, for some, a voice line and a counter: 8 and 9 add to
    /// mistake, 10 to soil, 12 to exit and 16 to lack_soil. An index not listed leaves the text
    /// empty.
    /// </summary>
    IEnumerator ShowMessage(int index)
    {
        string desc = string.Empty;

        switch (index)
        {
            case 2:
                GuideSound("DigCaution/Caution_001", true);
                desc = "[ff0000][실격요인][-] \n시험 시간이 \n종료되었습니다.";
                break;

            case 7:
                desc = "[ff0000][실격요인][-] \n굴삭작업 영역이 \n아닙니다.";
                break;

            case 8:
                GuideSound("DigCaution/Caution_002", true);
                desc = "[ff0000][실격요인][-] \n엔진이 \n과부하되었습니다.";
                mistake += 1;
                break;

            case 9:
                GuideSound("DigCaution/Caution_003", true);
                desc = "[ff0000][감점요인][-] \n굴삭레버 흔들림이 \n반복 되었습니다.";
                mistake += 1;
                break;

            case 10:
                GuideSound("DigCaution/Caution_004", true);
                desc = "[ff0000][감점요인][-] \n흙덩이가 \n낙하되었습니다.";
                int_foul_soil++;
                break;

            case 11:
                desc = "[ff0000][실격요인][-] \n굴삭구간 라인을 \n침범하였습니다.";
                break;

            case 12:
                GuideSound("DigCaution/Caution_005", true);
                desc = "[ff0000][실격요인][-] \n작업영역을 \n이탈하였습니다.";
                int_foul_exit++;
                break;

            case 13:
                GuideSound("DigCaution/Caution_006", true);
                desc = "[ff0000][실격요인][-] \n앞바퀴가 \n들렸습니다.";
                break;

            case 14:
                desc = "마무리 작업을 \n생략했습니다.";
                break;

            case 15:
                desc = "버킷을 \n내려놓지 않았습니다.";
                break;

            case 16:
                GuideSound("DigCaution/Caution_007", true);
                desc = "[ff0000][실격요인][-] \n흙량이 \n부족합니다..";
                lack_soil++;
                break;

            case 17:
                GuideSound("DigCaution/Caution_007", true);
                desc = "[ff0000][실격요인][-] \n흙량이 \n부족합니다..";
                break;

            case 18:
                GuideSound("DigCaution/Caution_008", true);
                desc = "[ff0000][감점요인][-] \n버킷을 열고 작업을 \n시작해주세요.";
                // Besides the popup, this case also resets the Upper transform's rotation to -15
                // degrees on X.
                Upper.transform.rotation = Quaternion.Euler(new Vector3(-15, 0, 0));
                break;

            case 19:
                GuideSound("DigCaution/Caution_009", true);
                desc = "[ff0000][감점요인][-] \n버킷이 \n땅속에 있습니다.";
                break;

            case 20:
                desc = "[ff0000][실격요인][-] \n버킷의 높이가 \n폴대보다 낮습니다.";
                break;

            case 21:
                desc = "[ff0000][실격요인][-] \n버킷의 높이가 \n폴대보다 높습니다.";
                break;
        }

        test_result_index = index;

        if (message.activeSelf == false)
        {
            message.SetActive(true);
        }

        // Indexes of 17 and above share icon 07; others use the zero-padded index, so 9 gives
        // "ex_PpMsg_icon_09".
        if (index >= 17)
        {
            message.GetComponentInChildren<UISprite>().spriteName = "ex_PpMsg_icon_07";
        }
        else
        {
            message.GetComponentInChildren<UISprite>().spriteName = string.Format("ex_PpMsg_icon_{0}", index.ToString("D2"));
        }
        message.GetComponentInChildren<UILabel>().text = desc;

        NGUITools.PlaySound(failwhistle, DeviceSound.Instance.Effect);
        yield return new WaitForSeconds(3.5f);

        message.SetActive(false);
        
        // The field is read after the wait, so it holds whichever index the latest ShowMessage
        // call stored.
        TestCautionResult(test_result_index);
    }

    /// <summary>
    /// Only used in tests. Index 8 or 9 fails the test only once mistake is at least 5; any other
    /// index fails it at once, including 14 and 15 from OnEnd.
    /// </summary>
    void TestCautionResult(int index)
    {
        if (Diging.tutorial == true)
            return;
        if (index == 8)
        {
            if (mistake >= 5)
            {
                result.SetActive(true);
                Sound.SetActive(false);
                result.SendMessage("OnOpen", false);
                Diging.play = false;
            }
        }
        else if (index == 9)
        {
            if (mistake >= 5)
            {
                result.SetActive(true);
                Sound.SetActive(false);
                result.SendMessage("OnOpen", false);
                Diging.play = false;
            }
        }
        else
        {
            result.SetActive(true);
            Sound.SetActive(false);
            result.SendMessage("OnOpen", false);
            Diging.play = false;
        }
    }

    /// <summary>
    /// Snapshots the foul counters, including the bucket's overload count, and stops play. A
    /// cleared run opens "DigOnOpen" and any other run opens "DigTutorial".
    /// </summary>
    void ShowTutorial(bool clear)
    {
        if (Diging.tutorial == false)
            return;

        Foul[0] = int_foul_shake;
        Foul[1] = int_foul_exit;
        Foul[2] = int_foul_soil;
        Foul[3] = bucket.int_foul_overload;

        tutorial.SetActive(true);
        Sound.SetActive(false);
        Diging.play = false;
        if (clear)
            tutorial.SendMessage("DigOnOpen", Foul);
        else
            tutorial.SendMessage("DigTutorial", Foul);
    }

    /// <summary>
    /// Restarts the session by reloading the "dig" scene.
    /// </summary>
    void PositionReset()
    {
        Application.LoadLevel("dig");
    }

    void UpdateLaptime()
    {
        if (updateTime == false)
            return;

        if (Diging.tutorial == true)
            return;
        _laptime -= Time.deltaTime;

        // For example, 125.37 s gives 2 minutes, 5 seconds and 37 hundredths, shown as "02:05:37".
        int _min = Mathf.FloorToInt(_laptime / 60f);
        int _sec = Mathf.FloorToInt(_laptime) % 60;
        int _msec = Mathf.FloorToInt(_laptime * 100f) % 100;

        laptime.text = string.Format("{0:00}:{1:00}:{2:00}", _min, _sec, _msec);

        // Clamped at zero and stopped, so the timeout message 2 is raised only once.
        if (0.01f >= _laptime)
        {
            _laptime = 0f;
            updateTime = false;
            StartCoroutine(ShowMessage(2));
        }
    }

    public void OnVibration()
    {
        // Vibrates only when the user's vibration option is on.
        if (Option.Instance.Vibration == false)
            return;

        DeviceVibrate.Play();
    }

    /// <summary>
    /// Starts the clip only if the guide source is silent, so a new line never cuts off the current
    /// one; otherwise the request is dropped.
    /// </summary>
    void GuideSound(string str, bool on)
    {
        if (on)
        {
            if (audio_.isPlaying == false)
            {
                audio_.clip = Resources.Load(str) as AudioClip;
                audio_.Play();
            }
            on = false;
        }
    }
}
