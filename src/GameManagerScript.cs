/*
 * A single scene-wide manager, reached through instance, that counts kills and spawns enemy waves
 * through GenrationPoints. It also shows and hides the pick-up button and relays gun pick-ups to
 * subscribers of a static event. It runs a repeating ad countdown and handles the pause, game-over
 * and menu buttons. Several buttons change Time.timeScale, which also governs the Invoke and
 * WaitForSeconds delays used here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManagerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject pickUpBtn,GameOverPanel, AdText;
    public static GameManagerScript instance;
    public GameObject genration;
    private int TotalKills;
    private float levelStartTime;
    private float timeFromLastGenration;
    private int killsFromLastGenration;
    public int agresiveEnemieskilled, normalEnemiesKilled;
    public bool isPickUpBtnVisibal;
    public bool isPlayerInZombieRange;
    public delegate void GunPickUP(int weaponNumber);
    public static event GunPickUP gunpicked;

    private GameManagerScript()
    {
    }

    public void callGunPicked(int weaponNumber)
    {
        // Raising the event with no subscribers would throw, so it is raised only when one exists.
        if (gunpicked!= null)
        {
            gunpicked(weaponNumber);
        }
    }
    public void TogglePickUpBtn(bool value)
    {
        isPickUpBtnVisibal = value;
        pickUpBtn.SetActive(value);
    }
    private void Awake()

    {
        if (instance == null)
        {
            instance = this;
        }

        // if an instance already exists, destroy whatever this object is to enforce the singleton
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    void Start()
    {
        pickUpBtn.SetActive(false);
        levelStartTime = Time.time;
        timeFromLastGenration = Time.time;
        StartCoroutine(CallAd());
    }
    void Update()
    {
    }

    public void EnemyKilled(ZombieType zombieType)
    {
        if (zombieType == ZombieType.Agresive)
        {
            agresiveEnemieskilled++;
        }
        else
        {
            normalEnemiesKilled++;
        }
        TotalKills++;
        CheckForEnemyGenration();
    }
    /// <summary>
    /// A wave needs at least 2 kills since the last wave. The longest elapsed time is tested first,
    /// so longer gaps bring fewer enemies: 95 s gives 3, 70 s gives 4, 45 s gives 6, and under 30 s
    /// gives none. Both the time and the kill baseline reset after a wave.
    /// </summary>
    void CheckForEnemyGenration()
    {
        if (Time.time - timeFromLastGenration >= 90f && TotalKills - killsFromLastGenration >= 2)
        {
            genration.GetComponent<GenrationPoints>().GenrateEnemies(3);
            timeFromLastGenration = Time.time;
            killsFromLastGenration = TotalKills;
        }
        else if (Time.time - timeFromLastGenration >= 60f && TotalKills - killsFromLastGenration >= 2)
        {
            genration.GetComponent<GenrationPoints>().GenrateEnemies(4);
            timeFromLastGenration = Time.time;
            killsFromLastGenration = TotalKills;
        }
        else if (Time.time - timeFromLastGenration >= 30f && TotalKills - killsFromLastGenration >= 2)
        {
            genration.GetComponent<GenrationPoints>().GenrateEnemies(6);
            timeFromLastGenration = Time.time;
            killsFromLastGenration = TotalKills;
        }
    }

    public  void GameOver()
    {
        adManager.Instance.LoadAd();
        // The ad is loaded first and shown two seconds later in CallGameOver, which then freezes
        // the game by setting timeScale to zero.
        Invoke("CallGameOver", 2f);
    }
    public void CallGameOver()
    {
        adManager.Instance.ShowAd();
        GameOverPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void PauseBtnClick()
    {
        Time.timeScale = 0;
    }
    public void ResumeBtnClick()
    {
        Time.timeScale = 1;
    }

    public void ReStartBtnClick()
    {
        // timeScale carries over scene loads, so each menu action resets it to 1 before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void HomeBtnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void QuitBtnClick()
    {
        Time.timeScale = 1;
        Application.Quit();
    }

    /// <summary>
    /// Each cycle waits 100 s, loads an ad, and waits 15 s. It then counts down from 5 to 1 on
    /// AdText, once per second, shows the ad and starts itself again. An ad therefore appears about
    /// every 120 s of scaled time, and pausing halts the countdown.
    /// </summary>
    IEnumerator CallAd()
    {
        AdText.GetComponent<Text>().text = string.Empty;
        yield return new WaitForSeconds(100f);
        adManager.Instance.LoadAd();
        yield return new WaitForSeconds(15f);
        for(int i = 0; i < 5; i++)
        {
            AdText.GetComponent<Text>().text = " Advertisement will be show in "+(5-i) ;
            yield return new WaitForSeconds(1f);
        }
        adManager.Instance.ShowAd();
        StartCoroutine(CallAd());
    }

    public void GenrateBear()
    {
        genration.GetComponent<GenrationPoints>().GenrateAnimal();
    }
}
