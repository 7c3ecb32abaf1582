using Newtonsoft.Json;

namespace Ralsalor.Cloud.Models
{
    /// <summary>
    ///     Реализация ответа.
    /// </summary>
    /// <typeparam name="T">Тип контента.</typeparam>
    public class CloudResponse<T> : ICloudResponse<T>
    {
        /// <summary>
        ///     Контент ответа.
        /// </summary>
        [JsonProperty(PropertyName = "content", NullValueHandling = NullValueHandling.Ignore)]
        public T Content { get; set; }

        /// <summary>
        ///     Текст ошибки ответа.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }

        /// <summary>
        ///     Состояние наличия ошибки.
        /// </summary>
        [JsonIgnore]
        public bool IsError => !string.IsNullOrEmpty(Error);
    }
}
