/*
 * Declares ViewBagMenu, a class with no members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ViewBagMenu
{
}
