/*
 * A two-state toggle built from child UIButtons: the button whose name contains "on" is shown
 * while selected, the one containing "off" while not, and clicking the visible one switches state.
 * An optional NGUIToggleGroup, set through SetGroup, is told of each change so it can deselect
 * siblings.
 */
using UnityEngine;

public class NGUIToggle : MonoBehaviour
{
    private GameObject on;
    private GameObject off;
    private bool isShow;
    private GameObject page;
    private NGUIToggleGroup group;

    private void Awake()
    {
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            UIEventListener.Get(button.gameObject).onClick += ButtonClick;
            // Matching is by substring and later buttons overwrite earlier matches; Choose and
            // UnChoose need both on and off to be set.
            if (button.name.Contains("on"))
            {
                on = button.gameObject;
            }
            if (button.name.Contains("off"))
            {
                off = button.gameObject;
            }
        }
        // Every toggle starts selected; a group's Start, which runs after all Awake calls, then
        // deselects all but one.
        Choose();
    }

    public void SetGroup(NGUIToggleGroup group)
    {
        this.group = group;
    }

    private void ButtonClick(GameObject button)
    {
        if (isShow)
        {
            return;
        }
        // Clicking the visible "on" button deselects; clicking "off" selects and, through the
        // group, may deselect siblings.
        if (button.name.Contains("on"))
        {
            UnChoose();
            if (group != null)
            {
                group.UnChoose(this);
            }
        }
        else
            if (button.name.Contains("off"))
            {
                Choose();
                if (group != null)
                {
                    group.Choose(this);
                }
            }
    }

    public void UnChoose()
    {
        if (page)
        {
            page.SetActiveRecursively(false);
        }
        on.SetActiveRecursively(false);
        off.SetActiveRecursively(true);
    }

    public void Choose()
    {
        if (page)
        {
            page.SetActiveRecursively(true);
        }
        on.SetActiveRecursively(true);
        off.SetActiveRecursively(false);
    }
}
