/*
 * Callback interface whose onResult receives a result type constrained to Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result {
        // Methods
        void onResult(R arg_Result_1);
    }
}
