
/*
 * Internal callback handed the path of each generated file.
 */
namespace xpulsar
{
    internal interface IFileGenerator
    {
        void OnFileGenerated(string filePath);

    }
}
