/*
 * Subclasses UIInput without adding or changing any behaviour.
 */
using UnityEngine;

public class UIInputSaved : UIInput {

}
