/*
 * Wraps a cloud call's result content together with an error message and error flag.
 */
namespace Ralsalor.Cloud.Models
{
    public interface ICloudResponse<T>
    {
        T Content { get; set; }
        string Error { get; set; }
        bool IsError { get; }
    }
}
