// Stand-in for Unity's engine: only the base class of plugins.
namespace UnityEngine;

public class MonoBehaviour
{
}
