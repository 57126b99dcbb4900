/*
 * Empty MonoBehaviour; DressRoomMain enables it on the career panel.
 */
using UnityEngine;

public class ViewCarrer : MonoBehaviour
{

}
