/*
 * Holds the UIListItem last assigned to it by UIListItem.SetIndex.
 */
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{

    public UIListItem ListItem;
}
