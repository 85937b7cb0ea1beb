using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace DialogueManagerManual
{
    /// <summary>
    /// One in each scene: the loading panel shown while a scene loads, and a dialogue box with a
    /// title, a message and two buttons.
    /// </summary>
    public class DialogueManager : MonoBehaviour
    {
        public static DialogueManager Instance;

        public GameObject loadingPanel;
        public GameObject dialogueBox;
        public Text titleTxt, messageTxt, okTxt, acceptTxt;

        void Awake()
        {
            Instance = this;
        }

        public void setCanvasParent(GameObject canvas)
        {
            loadingPanel.transform.SetParent(canvas.transform);
            dialogueBox.transform.SetParent(canvas.transform);
        }

        public void showLoading(string sceneName)
        {
            loadingPanel.SetActive(true);
            SceneManager.LoadScene(sceneName);
        }

        public void ShowDialogueBox(string title, string message, string okText, string acceptText)
        {
            titleTxt.text = title;
            messageTxt.text = message;
            okTxt.text = okText;
            acceptTxt.text = acceptText;
            dialogueBox.SetActive(true);
        }
    }
}
