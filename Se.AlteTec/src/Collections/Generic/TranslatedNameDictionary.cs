namespace Se.AlteTec.Collections.Generic
{
    /// <summary>
    /// Names (or texts) by language, e.g. "sv" → "Standardmall", "en" → "Default template".
    /// Serializable like <see cref="XmlSerializableDictionary{K,V}"/>.
    /// </summary>
    public class TranslatedNameDictionary<K, V> : XmlSerializableDictionary<K, V>
    {
    }
}
