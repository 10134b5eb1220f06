/*
 * Component that destroys its own game object as soon as Start runs.
 */
using UnityEngine;

public class FastCheatsGUI : MonoBehaviour
{
  private void Start()
  {
    DestroyImmediate(gameObject);
  }
}
