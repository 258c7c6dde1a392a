/*
 * Only holds an inspector reference to a panel; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tenkoku.Core;
using Ceto;

public class MainMenuOnDisconectGamePad : MonoBehaviour {
    public GameObject gamePadDisconectPanel;
}
