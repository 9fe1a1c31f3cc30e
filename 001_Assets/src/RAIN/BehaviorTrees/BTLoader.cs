using System.Xml;
using RAIN.Action;
using UnityEngine;

namespace RAIN.BehaviorTrees
{
	/// <summary>
	/// Loads behaviour trees from XML text assets under a Resources/BehaviorTrees folder. A file holds one or more
	/// <c>&lt;behaviortree name="..."&gt;</c> elements (the root of the file, or its children); each holds one node:
	/// <c>&lt;sequencer&gt;</c>, <c>&lt;selector&gt;</c> (children run in turn), <c>&lt;repeater repeatuntil="failure|success"&gt;</c>
	/// (one child) or <c>&lt;action classname="..."/&gt;</c> (an action class by name). Nodes may have a name attribute.
	/// </summary>
	public static class BTLoader
	{
		/// <summary>
		/// The tree named rootName (the first tree if no name is given) of the file named by a project path such as
		/// "Assets/AI/Resources/BehaviorTrees/name", its nodes set to the context; null if it is missing or unreadable.
		/// </summary>
		public static BTNode Load(string filename, string rootName, ActionContext context)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return null;
			}
			string resourcePath = filename.Replace('\\', '/');
			int at = resourcePath.LastIndexOf("Resources/");
			if (at >= 0)
			{
				resourcePath = resourcePath.Substring(at + "Resources/".Length);
			}
			int dot = resourcePath.LastIndexOf('.');
			if (dot > resourcePath.LastIndexOf('/'))
			{
				resourcePath = resourcePath.Substring(0, dot);
			}
			if (resourcePath.Length == 0 || resourcePath.EndsWith("/"))
			{
				return null;
			}
			TextAsset asset = UnityEngine.Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				RAIN.Core.Logger.Instance.Log("Behavior tree not found: " + filename);
				return null;
			}
			BTNode root = LoadFromText(asset.text, rootName);
			if (root == null)
			{
				RAIN.Core.Logger.Instance.Log("Behavior tree unreadable: " + filename);
				return null;
			}
			root.SetActionContext(context);
			return root;
		}

		/// <summary>The tree named rootName (the first if none is given) of an XML text; null if there is none.</summary>
		public static BTNode LoadFromText(string xml, string rootName)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.LoadXml(xml);
			}
			catch (XmlException)
			{
				return null;
			}
			XmlElement tree = null;
			foreach (XmlNode n in document.DocumentElement.Name == "behaviortree" ? (XmlNodeList)document.SelectNodes("/behaviortree") : document.DocumentElement.ChildNodes)
			{
				XmlElement e = n as XmlElement;
				if (e == null || e.Name != "behaviortree")
				{
					continue;
				}
				if (string.IsNullOrEmpty(rootName) || e.GetAttribute("name") == rootName)
				{
					tree = e;
					break;
				}
				if (tree == null)
				{
					tree = e;
				}
			}
			if (tree == null)
			{
				return null;
			}
			XmlElement first = FirstElement(tree);
			return first == null ? null : ReadNode(first);
		}

		private static XmlElement FirstElement(XmlElement parent)
		{
			foreach (XmlNode n in parent.ChildNodes)
			{
				if (n is XmlElement)
				{
					return (XmlElement)n;
				}
			}
			return null;
		}

		private static BTNode ReadNode(XmlElement e)
		{
			string name = e.HasAttribute("name") ? e.GetAttribute("name") : null;
			BTNode node;
			switch (e.Name)
			{
			case BTActionNode.NODETYPE:
				RAIN.Action.Action action = RAIN.Action.Action.LoadActionInstance(e.GetAttribute("classname"));
				if (action == null)
				{
					RAIN.Core.Logger.Instance.Log("Behavior tree action not found: " + e.GetAttribute("classname"));
					return null;
				}
				return new BTActionNode(name ?? action.actionName, action);
			case BTRepeater.NODETYPE:
				XmlElement childElement = FirstElement(e);
				BTNode child = childElement == null ? null : ReadNode(childElement);
				if (child == null)
				{
					return null;
				}
				BTRepeater repeater = new BTRepeater(child);
				if (name != null)
				{
					repeater.actionName = name;
				}
				string until = e.GetAttribute("repeatuntil").ToLowerInvariant();
				if (until == "success")
				{
					repeater.repeatUntilState = RAIN.Action.Action.ActionResult.SUCCESS;
				}
				return repeater;
			case BTSequencer.NODETYPE:
				node = new BTSequencer(name);
				break;
			case BTSelector.NODETYPE:
				node = new BTSelector(name);
				break;
			default:
				return null;
			}
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement childElement = n as XmlElement;
				if (childElement == null)
				{
					continue;
				}
				BTNode child = ReadNode(childElement);
				if (child == null)
				{
					return null;
				}
				node.AddChild(child);
			}
			return node;
		}
	}
}
