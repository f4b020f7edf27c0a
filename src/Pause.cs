/*
 * Escape toggles a pause panel and sets Time.timeScale to 0 or 1. Update still runs at scale 0, so
 * Escape also resumes. The panel's active state is the only pause flag here.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{

    [SerializeField]
    private GameObject pausePanel;

    private void Start()
    {
        pausePanel.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pausePanel.activeInHierarchy)
            {
                PauseGame();
            }

            else if (pausePanel.activeInHierarchy)
            {
                ContinueGame();
            }
        }
    }
    

    void PauseGame()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    void ContinueGame()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
}
