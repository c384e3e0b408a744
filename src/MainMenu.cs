/*
 * Loads an ad when the menu starts. The play button plays the animation on the progress bar's
 * parent and, after 1 s, loads build index 1 in the background. The bar's x scale follows the load
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject bar;
    void Start()
    {
        adManager.Instance.LoadAd();
    }

    void Update()
    {
        
    }

    public void PlayBtnClick()
    {
        bar.transform.parent.GetComponent<Animation>().Play();
        StartCoroutine(LoadYourAsyncScene());
    }
    IEnumerator LoadYourAsyncScene()
    {
        yield return new WaitForSeconds(1);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1);
        // With activation held, Unity's progress stops at 0.9; the check below releases activation
        // once that point is reached.
        asyncLoad.allowSceneActivation = false;
        while (!asyncLoad.isDone)
        {
            print(asyncLoad.progress*10);
            bar.transform.localScale = new Vector3(asyncLoad.progress,1,1);
            if (asyncLoad.progress >= 0.9f )
            {
                asyncLoad.allowSceneActivation = true;
            }
            // Runs on every frame the loop waits.
            adManager.Instance.ShowAd();
            yield return null;
        }
    }
}
