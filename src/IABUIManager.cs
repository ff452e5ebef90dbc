/*
 * Declares a class with no fields or methods, so it holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class IABUIManager {
}
