/*
 * Empty component on the map object, which the lobby creates inactive.
 */
using UnityEngine;

public class LevelMap : MonoBehaviour
{
}
