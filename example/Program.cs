// The start: plays the host's part and runs the game by its own scripts, from the splash to the
// start menu, into the last played level, a few moves and an undo, and that level's finish screen.
using UnityEngine;
using UnityEngine.UI;

Scenes.Boot();
Scenes.Tap(new Vector3(400, 600, 0));
Host.Run(1f);

MainMenu menu = Object.FindObjectOfType<MainMenu>();
Debug.Log("Menu shows " + menu.LastLevelText.text);
menu.StartGame();
Host.Run(3f);

Scenes.Swipe(new Vector3(200, 0, 0));
Scenes.Swipe(new Vector3(0, 200, 0));
Scenes.Swipe(new Vector3(-200, 0, 0));
MenuControl.instance.PerformeUndo();
Host.Run(0.5f);
Text steps = MenuControl.instance.StepCounter.GetComponent<Text>();
Debug.Log("Moves done: " + GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().getMovesDone()
    + ", step counter " + (steps.enabled ? steps.text : "hidden (level not finished before)"));

// Called as a level's goal would call them.
MenuControl.instance.ShowLevelFinishedUI(3);
MenuControl.instance.ShowStars(3);
Host.Run(3f);
Transform result = MenuControl.instance.FinishedUI.GetChild(4);
Debug.Log("Finish screen: level " + result.GetChild(3).GetComponent<Text>().text + ", steps " + result.GetChild(7).GetComponent<Text>().text
    + ", " + MenuControl.instance.FinishedUI.GetChild(5).GetComponent<Text>().text);
