/*
 * Runs the player's oxygen supply and the switch from title screen to play. Start begins a
 * coroutine that drains one oxygen unit every o2Time seconds, resizes the helmet and updates the
 * slider; dropping below zero calls GameOver, which stops the drain and reloads the PlanetA scene.
 * While gameStatus is "start", a Jump input calls StartGame, which swaps the music, enables
 * PlayerMovements and shows the HUD. O2Charge refills oxygen by spending bubbles from PlayerItems,
 * and O2Damage subtracts oxygen directly. Awake keeps the first instance in the static Instance
 * field and destroys the GameObject of any later one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerControl : MonoBehaviour
{
    [SerializeField] int o2Max;
    [SerializeField] int o2Level;
    [SerializeField] int o2ToCharge;
    [SerializeField] float o2Time;
    [SerializeField] GameObject helmetObj;
    [SerializeField] GameObject newGameTxt;
    [SerializeField] GameObject slider;
    [SerializeField] GameObject gameHUD;
    [SerializeField] Animator anim;
    public string gameStatus;
    GameControllers gameControllers;

    [SerializeField] Camera[] cameras;
    bool consuming = false;
    public static PlayerControl Instance;
    AudioSource audioSource;
    [SerializeField] AudioClip gameMusic;
    [SerializeField] AudioClip inicialMusic;
    private void Awake()
    {
        gameControllers = new GameControllers();
        gameControllers.Enable();
        audioSource = GetComponent<AudioSource>();
        if (Instance == null)
        {
            Instance = this;
        }
        else Destroy(this.gameObject);
    }
    void Start()
    {
        consuming = true;
        StartCoroutine(O2Spent());
        ActivateCamera(0);
        gameStatus = "start";
        helmetObj.transform.localScale = Vector3.one*2;
        audioSource.clip = inicialMusic;
        audioSource.loop = true;
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {

        if (gameControllers.PlayerOnGame.Jump.triggered && gameStatus == "start")
        {

            StartGame();

        }
       

    }

    void StartGame()
    {
        anim.SetBool("Start", true);
        consuming = true;
        gameStatus = "PlanetA";
        GetComponent<PlayerMovements>().enabled = true;
        // Once this input set is disabled, Jump no longer triggers, so StartGame cannot run a
        // second time.
        gameControllers.Disable();
        newGameTxt.SetActive(false);
        gameHUD.SetActive(true);
        SliderRefresh();
        audioSource.clip = gameMusic;
        audioSource.loop = true;
        audioSource.Play();
    }
    IEnumerator O2Spent()
    {
        yield return new WaitForSeconds(o2Time);
        o2Level--;
        // With o2Max 10 and o2Level 5, each axis scales to (1 + 0.5) * 100 = 150, and an empty
        // tank gives 100.
        helmetObj.transform.localScale = (Vector3.one + Vector3.one * (o2Level * 1.0f / o2Max)) * 100;
           
        // A level of exactly zero still schedules another tick, so only going below zero ends the
        // game.
        if (o2Level >= 0)
        {

            if(consuming)
            StartCoroutine(O2Spent());
        }
        else
        {
            GameOver();


        }
        SliderRefresh();
    }
    public void O2Charge()
    {
        // Because && short-circuits, a full tank never spends bubbles.
        if (o2Level != o2Max &&
        PlayerItems.Instance.removeBubble("w", o2ToCharge))
        {
            o2Level = o2Max;
        }
        SliderRefresh();

    }
    public void O2Damage(int value)
    {
        o2Level -= value;
        if (o2Level < 0)
        {
            GameOver();


        }
        SliderRefresh();
    }
    public void GameOver()
    {
        Debug.LogError("GAME OVER");
        consuming = false;
        GetComponent<PlayerMovements>().enabled = false;
        SceneManager.LoadScene("PlanetA");
    }
    public void ActivateCamera(int camNum)
    {
        foreach (Camera c in cameras)
        {
            c.gameObject.SetActive(false);
        }
        // camNum must be a valid index into cameras, and every other camera is switched off first.
        cameras[camNum].gameObject.SetActive(true);
    }
    void SliderRefresh()
    {
        // The 1.0f forces float division, giving a slider value from 0 to 1.
        slider.GetComponent<Slider>().value = o2Level * 1.0f / o2Max;
    }

}
