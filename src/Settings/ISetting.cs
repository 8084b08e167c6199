/*
 * Contracts for a setting that renders itself as a string or bytes and reports emptiness and
 * changes, and for an indexed, sized container of elements.
 */
namespace privaLia.Settings
{
    public interface ISetting
    {
        string ToString();

        string BuildSettingString();

        byte[] BuildSettingByteArray();

        bool IsEmpty();

        bool IsChanged();

        bool Delete();

        void Reset();

        int GetHexStringLength();
    }
    interface ISettingArray<V>
    {
        void SetElement(int index, V element);

        V GetElement(int index);

        bool IsEmpty(int index);

        bool IsChanged(int index);

        int Size();
    }
}
