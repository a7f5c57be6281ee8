/*
 * Empty MonoBehaviour base class that the SilverAI.Core components derive from.
 */
using UnityEngine;

namespace SilverAI.Core
{
    public class SilverBase : MonoBehaviour
    {
    }
}
