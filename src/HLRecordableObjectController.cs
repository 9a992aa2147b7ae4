/*
 * Provides a singleton component that declares no members of its own.
 */
using UnityEngine;

public class HLRecordableObjectController : HLSingleton<HLRecordableObjectController> {

}
