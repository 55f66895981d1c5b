// For the stand-in host's facade only (see InventorFacade.csproj): stands where the interop
// TypeIdentifier attribute stands in the add-in, so the facade's types stay usable.
namespace Inventor
{
    internal class TypeIdentifierAttribute : System.Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
