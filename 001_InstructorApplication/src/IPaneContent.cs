/*
 * Exposes a pane's displayable content as an untyped object.
 */
using System.Windows;

namespace InstructorApplication
{
    interface IPaneContent
    {
         object Content{get;}         
    }
}
