namespace Newtonsoft.JsonNew.Schema
{
    /// <summary>
    /// Specifies undefined schema Id handling options for the <see cref="JsonValidatingReader"/>.
    /// </summary>
    public enum UndefinedSchemaIdHandling
    {
        /// <summary>
        /// Do not infer a schema if there is no schema Id.
        /// </summary>
        None = 0,
        /// <summary>
        /// Use the .NET type name as an automatic schema Id.
        /// </summary>
        UseTypeName = 1,
        /// <summary>
        /// Use the assembly qualified .NET type name as an automatic schema Id.
        /// </summary>
        UseAssemblyQualifiedName = 2
    }
}
