namespace Mimenia.SDK
{
    /// <summary>
    /// Объект, который сохраняет себя в данные типа T и восстанавливает себя из них.
    /// </summary>
    public interface ISerializable<T>
    {
        T Serialize();

        void Deserialize(T _data);
    } // interface ISerializable
} // namespace Mimenia.SDK
