using Mimenia.SDK;

/// <summary>
/// Цель, размер которой вычисляется при выдаче квеста (OnGenerate) и сохраняется вместе с ним.
/// </summary>
[System.Serializable]
public abstract class Objective : ISerializable<JsonObject>
{
    public virtual void OnGenerate()
    {
    }

    public virtual JsonObject Serialize()
    {
        return new JsonObject();
    }

    public virtual void Deserialize(JsonObject _data)
    {
    }
} // class Objective
