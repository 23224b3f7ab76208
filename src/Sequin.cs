/*
 * Exposes arrays of side and shadow objects for one piece.
 */
using UnityEngine;

public class Sequin : MonoBehaviour
{
    public GameObject[] sides, shadows;
}
