/*
 * Links the NGUIToggle components below it and, unless isMultipleChoose is set, keeps only one of
 * them selected.
 */
using UnityEngine;

public class NGUIToggleGroup : MonoBehaviour
{
    public bool isMultipleChoose;
    private NGUIToggle[] toggles;
    private NGUIToggle current;

    private void Start()
    {
        toggles = GetComponentsInChildren<NGUIToggle>();
        foreach (NGUIToggle toggle in toggles)
        {
            toggle.SetGroup(this);
        }
        // Needs at least one toggle below the group; the first one found starts selected.
        Choose(toggles[0]);
    }

    public void Choose(NGUIToggle toggle)
    {
        // Passing null deselects every toggle in single-choice mode and selects none.
        if (!isMultipleChoose)
        {
            foreach (NGUIToggle other in toggles)
            {
                if (other != toggle)
                {
                    other.UnChoose();
                }
            }
        }
        current = toggle;
        if (current != null)
        {
            current.Choose();    
        }
    }

    public void UnChoose(NGUIToggle toggle)
    {
    }
}
