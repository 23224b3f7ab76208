/*
 * Component carrying only a public integer index, with no behavior of its own.
 */
using UnityEngine;

public class HelixItem : MonoBehaviour
{

    public int index;
}
