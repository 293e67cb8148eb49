/*
 * Gives static access to a state value and a settings value, and each getter returns its type's
 * default. The static constructor calls A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut once,
 * before any member of the class is first used.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Diagnostics.CodeAnalysis;
namespace Protection
{
	[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(ApplyToMembers=true, Exclude=true, StripAfterObfuscation=true)]
	internal static class ProtectionAccess
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC GetState()
		{
			// Returns the default of the struct or class type, not a stored state.
			return default(DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static MIKCGMKIJIDHFNEMLMFNAPELLCPPBKOEOFOJ GetSettings()
		{
			return default(MIKCGMKIJIDHFNEMLMFNAPELLCPPBKOEOFOJ);
		}

		static ProtectionAccess()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}
}
