/*
 * Draws a line from one point to another, with a texture that scrolls along it. Init aims and
 * places this object, stretches the Arrow child to the distance, and tints and tiles its material;
 * Update shifts the texture offset every frame, and OnDestroy frees the material.
 */
using UnityEngine;

    public class ArrowHelper5 : MonoBehaviour
    {
        public Transform Arrow;
        public MeshRenderer ArrowRenderer;
        public float Size = 0.01f;
        public float Speed = 0.1f;
        private Material material;

        public void Init(Vector3 startPosition, Vector3 endPosition, Color currentColor)
        {
            Vector3 norm = (startPosition - endPosition);
            float angle = -Vector3.Angle(Vector3.down, norm);
            // Vector3.Angle is unsigned (0 to 180), so the x side of the direction decides the
            // rotation's sign.
            if (norm.x > 0)
            {
                angle = -angle;
            }
            transform.localEulerAngles = new Vector3(0, 0, angle);
            transform.localPosition = startPosition;

            float lineLength = (startPosition - endPosition).magnitude;

            Arrow.transform.localPosition = new Vector3(0, lineLength / 2, 0);
            Arrow.transform.localScale = new Vector3(Size, lineLength, 1);
            Arrow.transform.localRotation = Quaternion.Euler(0, 0, 180);

            if (material == null)
            {
                material = ArrowRenderer.material;
            }

            material.color = currentColor;
            // The texture repeats once per Size of length: a length of 1 with Size 0.01 repeats it
            // 100 times.
            material.mainTextureScale = new Vector2(1, lineLength / Size);
        }

        private void Update()
        {
            Vector2 offset = material.mainTextureOffset;
            offset.y += Speed * Time.deltaTime;
            material.mainTextureOffset = offset;
        }

        private void OnDestroy()
        {
            if (material != null)
            {
                Destroy(material);
            }
        }
    }
