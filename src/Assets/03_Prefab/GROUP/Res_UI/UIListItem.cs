/*
 * A doubly linked node base and a list item that pairs an index with a GameObject. SetIndex acts
 * only when the index changes, and it then points the Target's cUIScrollListBase, which Target
 * must carry, back at this item.
 */
using UnityEngine;

public class ListItemBase {

    public ListItemBase Prev;
    public ListItemBase Next;

    public ListItemBase()
    {

        Prev = Next = null;

    }
}

public class UIListItem : ListItemBase
{

    public int Index;

    public GameObject Target;

    public UIListItem()
    {

        Index = -1;
        Target = null;
    }

    public void SetIndex(int index)
    {
        if (Index != index)
        {
            Index = index;

            if (Target != null)
            {


                cUIScrollListBase Base = Target.GetComponent<cUIScrollListBase>();


                Base.ListItem = this;
            }
        }
    }

}
