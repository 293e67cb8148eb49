/*
 * Declares a WCF service contract with one operation, which takes a byte array and returns a byte
 * array. The gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS attribute marks both the interface and the
 * operation with Exclude set to true.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Diagnostics.CodeAnalysis;

[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(Exclude=true, StripAfterObfuscation=false)]
[ServiceContract]
public interface hKbV0NIkrxmjDtgaD7cJbeLP
{
	[OperationContract]
	[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(Exclude=true, StripAfterObfuscation=false)]
	byte[] EIGwTGOrLkVIf0FnPhJw9iR(byte[] d2QSbxaR18gYVFU8I0);
}
