using System;

// Stand-in for the obfuscator's runtime, which is not in the tree: only the names that the
// protected classes use, so that they compile. Nothing here does or holds anything.

namespace gfSB4uXRvfqbqvypxy
{
	[AttributeUsage(AttributeTargets.All)]
	internal class rfhu0FvNd1PYAwfcvS : Attribute
	{
		public bool Exclude;
		public bool StripAfterObfuscation;
		public bool ApplyToMembers;
	}
}

namespace A6yJVNZuoAn9NC1LAS
{
	internal static class S7EI44sMaZQ92MiG6X
	{
		internal static void rKEqodyut()
		{
		}
	}
}

internal class DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC
{
}

internal class MIKCGMKIJIDHFNEMLMFNAPELLCPPBKOEOFOJ
{
}

internal delegate void ABJAIJENBCPDGCFFHNFNDKEELOILLNCFEPFF();

internal delegate void LLNAHKLJDJLOLIJALALGIBICFJKLDIFAAPHG();
