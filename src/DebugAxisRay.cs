/*
 * Draws one axis of its transform as a two-point LineRenderer segment, rebuilt every frame. The
 * width at each end is scaled by its distance from the camera so the line stays about width_
 * pixels wide on screen. Init must run before the first Update, because it adds the LineRenderer
 * that UpdateLine writes to. A static flag shared by all instances keeps the scale mode in step:
 * changing IsScale_ on one instance pushes the new value to the static, and the other instances
 * copy it on their next Update.
 */
using UnityEngine;

    public class DebugAxisRay : MonoBehaviour
    {
        static bool IsScale_g = false;

        // レンダラ -----------------------

        private LineRenderer lineRenderer_;

        // Debug -----------------------

        private string direction_;

        [SerializeField]
        private float length_;

        [SerializeField]
        private float width_;

        private bool IsNowScale_;

        [SerializeField]
        private bool IsScale_;

        // MonoBehaviour function --------------------------------------------------

        void Awake ()
        {
            // A new instance starts from the shared flag, so it matches the instances already
            // running.
            this.IsNowScale_ = this.IsScale_ = IsScale_g;
        }

        void Start ()
        {
            // Resetting the local transform puts the line at the parent's origin and orientation,
            // so the drawn axes are the parent's.
            this.transform.localPosition = Vector3.zero;
            this.transform.localRotation = Quaternion.identity;
            this.transform.localScale = Vector3.one;
        }

        void Update ()
        {
            this.UpdateFlag ();
            this.UpdateLine ();
        }

        // Function --------------------------------------------------

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="dir">Direction.</param>
        /// <param name="color">Color.</param>
        public void Init (string dir, Color color, float length, float width)
        {
            this.lineRenderer_ = gameObject.AddComponent<LineRenderer>();
            this.lineRenderer_.material = new Material(Shader.Find("Mobile/Particles/Additive"));
            this.lineRenderer_.SetColors(color, color);
            this.direction_ = dir;
            // These overwrite any length_ and width_ serialized from the Inspector.
            this.length_ = length;
            this.width_ = width;
        }

        /// <summary>
        /// Calcs the width of the pixel height at dist.
        /// </summary>
        /// <returns>The pixel height a dist.</returns>
        /// <param name="camera">Camera.</param>
        /// <param name="dist">距離.</param>
        static float CalcPixelHeightAtDist (Camera camera, float dist)
        {
            if (!camera) {
                return 0f;
            }

            // This is the visible frustum height at distance dist for a perspective camera, and
            // dividing by pixelHeight gives world units per pixel. For example, fieldOfView 60 and
            // dist 10 give 2 * 10 * tan 30° ≈ 11.55, and 11.55 / 1080 ≈ 0.0107 per pixel.
            float height = 2 * dist * Mathf.Tan (camera.fieldOfView * 0.5f * Mathf.Deg2Rad);

            return height / camera.pixelHeight;
        }

        /// <summary>
        /// フラグの更新
        /// </summary>
        void UpdateFlag ()
        {
            // A local value that differs from the last frame means this instance's IsScale_ was
            // changed, so it wins and is published. Otherwise the instance adopts the shared
            // value, which another instance may have just changed. An instance updated earlier in
            // the same frame catches up on the next one.
            if (this.IsNowScale_ != this.IsScale_) {
                this.IsNowScale_ = IsScale_g = this.IsScale_;
            } else {
                this.IsNowScale_ = this.IsScale_ = IsScale_g;
            }
        }

        /// <summary>
        /// 線の更新
        /// </summary>
        void UpdateLine ()
        {
            Vector3 position = transform.position;

            Vector3 direction;

            switch (this.direction_) {
                case "forward":
                    direction = transform.forward;
                    break;
                case "up":
                    direction = transform.up;
                    break;
                case "right":
                    direction = transform.right;
                    break;
                // Any other string, including an unset direction_, gives Vector3.one, a diagonal
                // of length about 1.73.
                default:
                    direction = Vector3.one;
                    break;
            }

            if (this.IsScale_) {
                // Scales component-wise by the accumulated hierarchy scale. For example, right
                // (1,0,0) on an object scaled (2,1,1) becomes twice as long.
                direction.Scale (CalcGlobalScaling(transform));
            }

            Vector3 end = position + direction * this.length_;

            Camera camera = Camera.main;
            // Without a main camera, the eye falls back to the start point and
            // CalcPixelHeightAtDist returns 0, so both widths become 0.
            Vector3 eye = camera ? camera.transform.position : position;

            this.lineRenderer_.SetPosition (0, position);
            this.lineRenderer_.SetPosition (1, end);

            // Each end's width comes from its own distance to the eye, so the far end is wider in
            // world units and both ends show about width_ pixels.
            this.lineRenderer_.SetWidth (CalcPixelHeightAtDist (camera, (position - eye).magnitude) * this.width_,
                CalcPixelHeightAtDist (camera, (end - eye).magnitude) * this.width_);
        }

        static Vector3 CalcGlobalScaling (Transform trs)
        {
            Vector3 scale = trs.localScale;

            // Multiplies localScale up to the root component by component, with no account of
            // rotation. For example, (1,2,1) under a parent scaled (3,1,1) gives (3,2,1).
            for (Transform parent = trs.parent; parent != null; parent = parent.parent) {
                scale.Scale (parent.localScale);
            }

            return scale;
        }
    }
