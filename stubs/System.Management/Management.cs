// Stand-in for the framework's System.Management (WMI), used off Windows only: just the members
// that Installer.cs calls. The machine is the working folder: one folder per WMI class, one
// sub-folder per instance, one file per property holding its value; a missing file is a null property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private string m_Query;

        public ManagementObjectSearcher(string queryString)
        {
            m_Query = queryString;
        }

        // Reads "Select * from <class>" with an optional "Where <property>=<value>".
        public ManagementObjectCollection Get()
        {
            Match Query = Regex.Match(m_Query, @"^\s*Select\s+\*\s+from\s+(\w+)(\s+Where\s+(\w+)\s*=\s*'?([^']*?)'?)?\s*$", RegexOptions.IgnoreCase);
            if (!Query.Success)
            {
                throw new ArgumentException("Invalid query " + m_Query);
            }
            List<ManagementObject> Instances = new List<ManagementObject>();
            String ClassFolder = Query.Groups[1].Value;
            // A class with no folder gives an empty collection here, where System.Management fails
            // the query for an unknown class.
            if (Directory.Exists(ClassFolder))
            {
                foreach (String InstanceFolder in Directory.GetDirectories(ClassFolder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    ManagementObject Instance = new ManagementObject(InstanceFolder);
                    if (!Query.Groups[2].Success || Equals(Instance.Properties[Query.Groups[3].Value].Value, Query.Groups[4].Value))
                    {
                        Instances.Add(Instance);
                    }
                }
            }
            return new ManagementObjectCollection(Instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> m_Instances;

        internal ManagementObjectCollection(List<ManagementObject> Instances)
        {
            m_Instances = Instances;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Instances.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; private set; }

        internal ManagementObject(String InstanceFolder)
        {
            Properties = new PropertyDataCollection(InstanceFolder);
        }
    }

    public class PropertyDataCollection
    {
        private String m_InstanceFolder;

        internal PropertyDataCollection(String InstanceFolder)
        {
            m_InstanceFolder = InstanceFolder;
        }

        public PropertyData this[string propertyName]
        {
            get
            {
                String PropertyFile = Path.Combine(m_InstanceFolder, propertyName);
                // Each value comes back as a string, where System.Management gives typed values
                // such as UInt64 for Size. An unknown property name gives a null Value here, where
                // the real indexer throws ManagementException.
                return new PropertyData(File.Exists(PropertyFile) ? File.ReadAllText(PropertyFile).TrimEnd('\r', '\n') : null);
            }
        }
    }

    public class PropertyData
    {
        public object Value { get; private set; }

        internal PropertyData(object Value)
        {
            this.Value = Value;
        }
    }
}
