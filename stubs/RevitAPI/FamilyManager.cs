// Stand-in for Revit's API (RevitAPI.dll): a family document's types and parameters. In the
// model file, <FamilyType name current><Value param>v</Value></FamilyType> holds each type's
// values and <FamilyParameter name drives="elementId:PARAMETER ..."/> the element parameters
// that a family parameter drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup { PG_GRAPHICS }

    public enum ParameterType { YesNo }

    public class FamilyManager
    {
        private readonly Document doc;
        private readonly List<FamilyType> types = new List<FamilyType>();
        private readonly List<FamilyParameter> parameters = new List<FamilyParameter>();
        private FamilyType current;

        internal FamilyManager(Document doc_) { doc = doc_; }

        public FamilyType CurrentType
        {
            get { return current; }
            set
            {
                doc.CheckModifiable();
                current = value;
            }
        }

        public IList<FamilyType> Types { get { return types.ToList(); } }

        public IList<FamilyParameter> Parameters { get { return parameters.ToList(); } }

        /// <summary>
        /// The new type starts with the current type's values and becomes current.
        /// </summary>
        public FamilyType NewType(string typeName)
        {
            doc.CheckModifiable();
            CheckFreeName(typeName);
            FamilyType t = new FamilyType { Name = typeName };
            if (current != null) t.values = new Dictionary<string, double>(current.values);
            types.Add(t);
            current = t;
            return t;
        }

        public void RenameCurrentType(string typeName)
        {
            doc.CheckModifiable();
            CheckFreeName(typeName);
            current.Name = typeName;
        }

        /// <summary>
        /// Revit creates the parameter in the given group, with the given type and as an instance
        /// or type parameter, but this stub ignores parameterGroup, parameterType and isInstance
        /// and keeps only the name.
        /// </summary>
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            doc.CheckModifiable();
            if (parameters.Any(p => p.Definition.Name == parameterName))
                throw new ArgumentException("The parameter name " + parameterName + " is already in use.");
            FamilyParameter fp = new FamilyParameter(parameterName);
            parameters.Add(fp);
            return fp;
        }

        public void Set(FamilyParameter familyParameter, int value)
        {
            doc.CheckModifiable();
            if (current == null) throw new InvalidOperationException("There is no current type.");
            current.values[familyParameter.Definition.Name] = value;
        }

        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            doc.CheckModifiable();
            if (!familyParameter.drives.Contains(elementParameter.Key)) familyParameter.drives.Add(elementParameter.Key);
        }

        private void CheckFreeName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName) || types.Any(t => t.Name == typeName))
                throw new ArgumentException("The type name " + typeName + " is empty or already in use.");
        }

        internal void Clear()
        {
            types.Clear();
            parameters.Clear();
            current = null;
        }

        internal void Read(XElement x)
        {
            if (x.Name == "FamilyParameter")
            {
                FamilyParameter fp = new FamilyParameter((string)x.Attribute("name"));
                fp.drives.AddRange(((string)x.Attribute("drives") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                parameters.Add(fp);
                return;
            }
            FamilyType t = new FamilyType { Name = (string)x.Attribute("name") };
            foreach (XElement v in x.Elements("Value")) t.values[(string)v.Attribute("param")] = (double)v;
            types.Add(t);
            if ((bool?)x.Attribute("current") ?? false) current = t;
        }

        internal void Write(XElement root)
        {
            foreach (FamilyType t in types)
                root.Add(new XElement("FamilyType", new XAttribute("name", t.Name), new XAttribute("current", t == current),
                    t.values.Select(v => new XElement("Value", new XAttribute("param", v.Key), v.Value))));
            foreach (FamilyParameter fp in parameters)
                root.Add(new XElement("FamilyParameter", new XAttribute("name", fp.Definition.Name),
                    new XAttribute("drives", string.Join(" ", fp.drives))));
        }
    }

    public class FamilyType
    {
        internal Dictionary<string, double> values = new Dictionary<string, double>();

        public string Name { get; internal set; }
    }

    public class FamilyParameter
    {
        internal List<string> drives = new List<string>();

        internal FamilyParameter(string name) { Definition = new Definition { Name = name }; }

        public Definition Definition { get; private set; }
    }

    public class Definition
    {
        public string Name { get; internal set; }
    }
}
