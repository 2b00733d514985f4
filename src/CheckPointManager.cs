/*
 * Holds a stage's start point object, which the scene assigns.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour
{
    public GameObject startPoint;
}
