/*
 * Unity component that holds four UITexture references as public fields and has no behavior of its
 * own.
 */
using UnityEngine;

public class MaterialHelper : MonoBehaviour
{
    public UITexture FirsTexture;
    public UITexture SecondTexture;
    public UITexture ThirdTexture;
    public UITexture FourthTexture;
}
