/*
 * Reports one unit of its task type to the game controller, at most once, marking itself finished
 * only after a controller received it.
 */
using UnityEngine;

public class TaskHandler : MonoBehaviour {

    bool isThisTaskIsFinished;
    public LevelMeta.TypeOfTask taskType;

    void Start () {
		
	}
	

    public void TaskCompleted()
    {
        if (isThisTaskIsFinished)
        {
            return;
        }


        if (GameController.instance)
        {
            GameController.instance.TaskAccomplished(taskType,1);
            isThisTaskIsFinished = true;
        }
    }





}
