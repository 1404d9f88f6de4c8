using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Boot scene controller: plays the intro animation, then loads scene 2, and can show async load
/// progress for later loads.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	#region Variables

	[SerializeField] private GameObject canvas;

	[SerializeField] private Slider loadingBar;

    [SerializeField] private TMP_Text loadingText;
	[SerializeField] private Image loadingFillImage;
	[SerializeField] private Color loadingColor;

	#endregion

	private void Start()
	{
		StartCoroutine(CutsceneIntro());
	}

	public IEnumerator CutsceneIntro()
	{
		canvas.GetComponent<Animator>().Play("Intro");

		// The animator switches to Intro at its next update, so a frame passes before the clip length
		// of the state on layer 0 is read: the wait is one Intro clip long.
		yield return null;
		yield return new WaitForSeconds(canvas.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

		// Build index 2 is loaded directly, so the build scene order must keep that scene at index
		// 2.
		SceneManager.LoadScene(2);
	}

	public void LoadScene(string sceneName)
	{
		StartCoroutine(LoadSceneAsync(sceneName));
	}

	private IEnumerator LoadSceneAsync(string sceneName)
	{
		// Scene activation is not held back, so the new scene switches in as soon as loading
		// finishes.
		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

		loadingFillImage.color = loadingColor;

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so it is rescaled to
            // 0–1: a raw 0.45 shows as 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);

            loadingBar.value = progress;

			loadingText.text = "Loading: " + (progress * 100f).ToString("F0") + "%";

            // Updates once per frame until the load completes.
            yield return null;
        }
    }
}
