namespace Ralsalor.Printing.MkSeriesDevices.Services
{
}
