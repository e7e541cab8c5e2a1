/*
 * Interface for an API result that reports its Status through getStatus.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result {
        // Methods
        Status getStatus();
    }
}
