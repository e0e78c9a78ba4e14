/*
 * Component with no members of its own beyond what it inherits from MonoCached.
 */
using UnityEngine;

public class ObjectReposLeft : MonoCached {


}
