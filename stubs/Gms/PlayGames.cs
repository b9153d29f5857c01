// Stand-in for the Google Play Games services types that src/Com/Google/Android/Gms names.
// Plain declarations only: no sign-in or stats service is reached.

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
