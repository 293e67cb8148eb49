/*
 * Holds static monitor state: a state value, the flags isInitialized, isRunning and isDisposed,
 * two System.Threading timers, and backing fields for the Started, Stopped and DataReceived
 * events. As shown, the event accessors, Start, Stop, both timer callbacks, Send and Store all
 * have empty bodies. So subscribing stores no handler, the flags keep their initial false values,
 * and neither timer is ever created. GetState and Receive return their type's default. The static
 * constructor calls rKEqodyut first, then creates the state and resets the flags and timers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
namespace Protection
{
	[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(ApplyToMembers=true, Exclude=true, StripAfterObfuscation=true)]
	internal partial class ProtectionMonitor
	{
		/// <summary>
		/// Created in the static constructor, but GetState returns the type's default rather than
		/// this field.
		/// </summary>
		private static DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC state;

		internal static bool isInitialized;

		internal static bool isRunning;

		/// <summary>
		/// Both timers are null after the static constructor, and no shown method assigns them, so
		/// any Change or Dispose call on them needs a null check.
		/// </summary>
		internal static Timer checkTimer;

		internal static Timer refreshTimer;

		/// <summary>
		/// The event accessors never write these backing fields, so they stay null.
		/// </summary>
		private static ABJAIJENBCPDGCFFHNFNDKEELOILLNCFEPFF startedHandler;

		private static ABJAIJENBCPDGCFFHNFNDKEELOILLNCFEPFF stoppedHandler;

		private static LLNAHKLJDJLOLIJALALGIBICFJKLDIFAAPHG dataReceivedHandler;

		internal static bool isDisposed;

		/// <summary>
		/// The add and remove accessors of all three events are empty. A handler passed to them is
		/// dropped, and removing a handler that was never added is harmless.
		/// </summary>
		[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(StripAfterObfuscation=true, Exclude=true)]
		internal static event ABJAIJENBCPDGCFFHNFNDKEELOILLNCFEPFF Started
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		internal static event ABJAIJENBCPDGCFFHNFNDKEELOILLNCFEPFF Stopped
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(StripAfterObfuscation=true, Exclude=true)]
		public static event LLNAHKLJDJLOLIJALALGIBICFJKLDIFAAPHG DataReceived
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		/// <summary>
		/// Start and Stop leave isRunning, isInitialized and both timers as they are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Start()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void OnCheckTimer(object timerState)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Stop()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void OnRefreshTimer(object timerState)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC GetState()
		{
			return default(DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC);
		}

		/// <summary>
		/// The three Send overloads and the two Store overloads ignore their arguments, and null is
		/// accepted without error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Send(string text)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Send(byte[] data)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Send(byte[] data, string text)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] Receive()
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Store(string text)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Store(byte[] data)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProtectionMonitor()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ProtectionMonitor()
		{
			// The rKEqodyut call runs before the fields are set, so during that call state is
			// still its default and the timers are null.
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
			state = new DMJHBPBOCLIPMNFDCIHCKLDLBMHPALMKDFPC();
			isInitialized = false;
			isRunning = false;
			checkTimer = null;
			refreshTimer = null;
			isDisposed = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAvailable()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			return true;
		}
	}
}
