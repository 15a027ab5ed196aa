using UnityEngine;

/// <summary>
/// Пул моделей животных, показываемых в окнах.
/// </summary>
public class MobPrefabPool : MonoBehaviour
{
}
