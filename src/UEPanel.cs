/*
 * Element type that adds nothing to UEElement; all its behaviour is inherited.
 */
namespace DRABELIA {
    public class UEPanel : UEElement {
    }
}
