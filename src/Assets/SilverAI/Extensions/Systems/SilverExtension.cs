using UnityEngine;

namespace SilverAI.Extensions
{
    /// <summary>
    /// SilverAI extension base class. Extensions are add-ons that are placed on AI to provide additional functions and customization.
    /// </summary>
    public class SilverExtension : MonoBehaviour
    {

    }
}
