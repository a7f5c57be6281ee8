/*
 * Keeps the camera behind and above a target, running after movement each frame. Yaw and height
 * ease toward the target's values, the camera is then placed distance units behind the target
 * along the eased yaw, and it finally turns to face the target.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/Smooth Follow")]
    public class CameraSmoothFollow : SilverBase
    {
        public Transform target;
        
        [Range(1.0f, 50.0f)]
        public float distance = 10.0f;
        
        [Range(1.0f, 50.0f)]
        public float height = 5.0f;
        
        [Range(0.0f, 10.0f)]
        public float rotationDamping = 5.0f;
        
        [Range(0.0f, 10.0f)]
        public float heightDamping = 5.0f;
        
        void Start()
        {
        }
        
        void LateUpdate()
        {
            if (!target)
            {
                return;
            }
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;
            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;
            // The lerp factor is damping times frame time, so at damping 5 with 0.02 s frames the
            // camera closes 10% of the remaining gap each frame. Damping 0 freezes that axis.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
            
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            transform.position = target.position;
            transform.position -= currentRotation * Vector3.forward * distance;
            // Height is overwritten after the horizontal placement, so the eased height replaces
            // the target's own y.
            transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
            transform.LookAt(target);
        }
    }
}
