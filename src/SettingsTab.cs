/*
 * Highlights a menu tab through its animator's Selected flag on pointer enter and exit, and
 * reports an entered tab's index to the SettingsMain on "MenuBG". SettingsMain also calls both
 * handlers with null to move the keyboard highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingsTab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool selected;
    Animator animator;
    SettingsMain main;

    public int myTabNum;

    void Start()
    {
        animator = GetComponent<Animator>();
        main = GameObject.Find("MenuBG").GetComponent<SettingsMain>();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        selected = false;
        animator.SetBool("Selected", selected);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        selected = true;
        animator.SetBool("Selected", selected);
        // Keeps mouse hover and keyboard navigation pointing at the same tab index.
        main.selectedTabNum = myTabNum;
    }

    public void ButtonDo()
    {

    }
}
