/*
 * Declares enums, interfaces and delegates across the Newtonsoft.Json namespaces. They set how
 * serialization treats defaults, nulls, missing members, references, loops and type names, and
 * they define contracts for reading, writing and constructing values. Several enums are [Flags],
 * so their members combine bitwise. Only type shapes appear here, with no logic.
 */
namespace Newtonsoft.Json
{
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json.Schema;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Text;
    using System.Xml;

    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1,
    }

    /// <summary>
    /// IgnoreAndPopulate is 3, the OR of Ignore (1) and Populate (2). A test such as (value &amp;
    /// Populate) != 0 is therefore true for both Populate and IgnoreAndPopulate.
    /// </summary>
    [Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = 3,
    }

    public enum Formatting
    {
        None = 0,
        Indented = 1,
    }

    /// <summary>
    /// LineNumber and LinePosition carry meaning only when HasLineInfo returns true, so callers
    /// check it first.
    /// </summary>
    public interface IJsonLineInfo
    {
        bool HasLineInfo();

        int LineNumber { get; }

        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut,
        OptIn,
    }

    public enum MissingMemberHandling
    {
        Ignore,
        Error,
    }

    public enum NullValueHandling
    {
        Include = 0,
        Ignore = 1,
    }

    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2,
    }

    /// <summary>
    /// All (3) equals Objects | Arrays, so checking for one kind should test its bit rather than
    /// compare with All.
    /// </summary>
    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        All = 3,
    }

    /// <summary>
    /// Error is 0, the default value for the enum, so an unassigned field of this type means Error.
    /// </summary>
    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2,
    }

    /// <summary>
    /// Default is 0, so a member with no Required value set falls to Default.
    /// </summary>
    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2,
    }

    /// <summary>
    /// Unlike the other flag enums here, All (3) does not include Auto (4). Auto has its own bit,
    /// so (All &amp; Auto) is 0 and All | Auto is 7.
    /// </summary>
    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        All = 3,
    }
}

namespace Newtonsoft.Json.Converters
{
    using System;

    /// <summary>
    /// Through this interface Version can only be read, while Encoding and Standalone can also be
    /// set.
    /// </summary>
    internal interface IXmlDeclaration : IXmlNode
    {
        string Encoding { get; set; }

        string Standalone { get; set; }

        string Version { get; }
    }

    internal interface IXmlElement : IXmlNode
    {
        string GetPrefixOfNamespace(string namespaceURI);
        void SetAttributeNode(IXmlNode attribute);
    }

    public enum JsonDateTimeSerializationMode
    {
        Local = 0,
        Utc = 1,
        Unspecified = 2,
        RoundtripKind = 3,
    }
}

namespace Newtonsoft.Json.Linq
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Indexing by key yields IJEnumerable&lt;JToken&gt; whatever T is, so chained lookups keep
    /// returning the same interface.
    /// </summary>
    public interface IJEnumerable<T> : IEnumerable, IEnumerable<T> where T: JToken
    {
        IJEnumerable<JToken> this[object key] { get; }
    }
}

namespace Newtonsoft.Json.ObservableSupport
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset,
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}

namespace Newtonsoft.Json.Schema
{
    using System;

    /// <summary>
    /// None is 0, the value an unassigned field of this type holds.
    /// </summary>
    public enum UndefinedSchemaIdHandling
    {
        None = 0,
        UseTypeName = 1,
        UseAssemblyQualifiedName = 2,
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace Newtonsoft.Json.Serialization
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A resolver needs only this one method: given a Type, return the JsonContract that describes
    /// it.
    /// </summary>
    public interface IContractResolver
    {
        JsonContract ResolveContract(Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    /// <summary>
    /// The target instance is passed on each call, so one provider can read and write the same
    /// member on many objects.
    /// </summary>
    public interface IValueProvider
    {
        object GetValue(object target);
        void SetValue(object target, object value);
    }

    /// <summary>
    /// Arguments come as a params array, so a constructor is called with its parameters in order
    /// but without a typed signature.
    /// </summary>
    public delegate object ObjectConstructor<T>(params object[] args);
}

namespace Newtonsoft.Json.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    internal delegate T Creator<T>();

    public delegate object D1();

    /// <summary>
    /// This and the two interfaces below expose the wrapped object typed as object, so callers must
    /// cast to reach its real type.
    /// </summary>
    internal interface IWrappedCollection : IEnumerable, IList, ICollection
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IEnumerable, ICollection, IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IEnumerable, IList, ICollection
    {
        object UnderlyingList { get; }
    }

    /// <summary>
    /// The target is passed apart from the argument array, so one delegate can call the same method
    /// on different instances.
    /// </summary>
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
