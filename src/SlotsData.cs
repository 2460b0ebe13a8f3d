/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace jalvoLia
{
    public class SlotsData{

	}
}
