/*
 * Marks a target's object; tests check its behaviour's enabled flag.
 */
using UnityEngine;

public class TargetTag : MonoBehaviour
{
}
