/*
 * Names a list of ApplicationEvent items and adds nothing to the generic List.
 */
namespace JobLib
{
    using System.Collections.Generic;

    public class ApplicationEventList : System.Collections.Generic.List<ApplicationEvent>
    {
    }
}
