// Stand-in for the Cryptography plug-in: the scripts only import the namespace.
namespace Cryptography
{
	internal static class CryptographyNamespace { }
}
