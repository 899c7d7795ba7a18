/*
 * Holds a list of product ids that can be set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOSIAPService : MonoBehaviour
{
	public List<string> productIds;
}
