/*
 * Records edits to a scenario diagram as newline-separated command strings inside UndoItem
 * records, and replays them against the ScenEdit editor to undo or redo them. Each record string
 * starts with a verb token (Add, Remove, Change, Paste) and a kind token, followed by positional
 * arguments that the handlers read by index. Recording methods push onto undoList and call
 * doCommon, which clears redoList, trims the list to capacity and refreshes the toolbar through
 * updateButtons. undo() moves the top item to redoList and redo() moves it back, then dispatches
 * on the verb to a handler that mutates MainApp's panel, frames, canvases and connections.
 * Composite records carry child UndoItems; a selection removal is gathered between startComposite
 * and finishComposite, and the composite handlers replay the children in a fixed order by kind.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Resources;
using System.Reflection;

namespace SimMan
{
	public class UndoRedoManager
	{
		private ResourceManager			myResManager;
		/// <summary>
		/// Editor that every replay mutates (panel2, theConnections, frame lookup by name) and
		/// whose undo/redo buttons and tooltips updateButtons sets.
		/// </summary>
		private ScenEdit				MainApp									= null;

		/// <summary>
		/// Set to the item most recently moved by undo or redo, before it is replayed; undo's catch
		/// block logs its description.
		/// </summary>
		private UndoItem				pendingDebugItem						= null;

		/// <summary>
		/// Argument count expected after the verb and kind tokens of an Add Action record: frame,
		/// type, attributes, code, id and index, in the order AddedAction writes them.
		/// </summary>
		private int						ADDACTIONCOUNT							= 6;
		/// <summary>
		/// Add FrameIconComponent record: name, x and y.
		/// </summary>
		private int						ADDFRAMECOUNT							= 3;
		/// <summary>
		/// Add Comment record: frame, output field, comment and comment output text.
		/// </summary>
		private int						ADDCOMMENTCOUNT							= 4;
		/// <summary>
		/// Add Connection record: source id, destination id, start area and the Label/Line token.
		/// </summary>
		private int						ADDCONNECTIONCOUNT						= 4;
		/// <summary>
		/// Add Event record: object type, frame, output field, attributes, code and id.
		/// </summary>
		private int						ADDEVENTCOUNT							= 6;
		/// <summary>
		/// Add Output record: frame and output field.
		/// </summary>
		private int						ADDOUTPUTCOUNT							= 2;

		/// <summary>
		/// Change Action record: type and frame, then three old values (attributes, code, id) and
		/// three new values.
		/// </summary>
		private int						CHANGEACTIONCOUNT						= 8;
		/// <summary>
		/// Change Event record: new type, old type, frame, output field, then three old and three
		/// new values.
		/// </summary>
		private int						CHANGEEVENTCOUNT						= 10;
		/// <summary>
		/// Change Comment record: frame, output field, old comment pair and new comment pair.
		/// </summary>
		private int						CHANGECOMMENTCOUNT						= 6;
		/// <summary>
		/// Change FrameLocation record: frame, x offset and y offset.
		/// </summary>
		private int						CHANGEFRAMELOCATIONCOUNT				= 3;

		/// <summary>
		/// Remove Action record: frame, action name, index, attributes, code and id.
		/// </summary>
		private int						REMOVEACTIONCOUNT						= 6;
		/// <summary>
		/// Remove Event record: frame, output field, type, attributes, code and output text.
		/// </summary>
		private int						REMOVEEVENTCOUNT						= 6;
		/// <summary>
		/// Remove Connection record, laid out like Add Connection.
		/// </summary>
		private int						REMOVECONNECTIONCOUNT					= 4;
		/// <summary>
		/// Remove Frame record: id, absolute x, absolute y, output count and display title.
		/// </summary>
		private int						REMOVEFRAMECOUNT						= 5;
		/// <summary>
		/// Minimum for a Remove Output record; two more fields follow when the removed output
		/// carried a comment.
		/// </summary>
		private int						REMOVEOUTPUTCOUNT						= 2;
		/// <summary>
		/// Remove Comment record: frame, output field, comment and comment output text.
		/// </summary>
		private int						REMOVECOMMENTCOUNT						= 4;

		/// <summary>
		/// Upper bound on the entries kept in each list; whenever a list grows past it, the entry
		/// at index 0 (the oldest) is dropped.
		/// </summary>
		private int						capacity								= 50;

		public char						DelimToUse								= '\n';

		/// <summary>
		/// Accumulator for a selection removal. Its "Remove\nComposite\n" record routes undo and
		/// redo to the composite branches of undoRemove and redoRemove, and it is replaced by a
		/// fresh instance on start, finish and reset.
		/// </summary>
		private UndoItem				Composite								= new UndoItem("Remove\nComposite\n","\"" + Params.resTranslate("Remove Selection") + "\"");
		/// <summary>
		/// Undo history with the most recent entry at the end; index 0 is the oldest and is evicted
		/// first.
		/// </summary>
		private ArrayList				undoList								= null;

		/// <summary>
		/// Redo history filled by undo(), with the same end-is-top layout; doCommon clears it
		/// whenever a new edit is recorded.
		/// </summary>
		private ArrayList				redoList								= null;

		/// <summary>
		/// Keeps a second startComposite from discarding children already gathered, and keeps
		/// finishComposite from pushing anything when no composite is open.
		/// </summary>
		private bool					isDoingComposite						= false;

		private bool					enabled									= true;

		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// Number of children in the current accumulator since it was last replaced.
		/// </summary>
		public int						CompositeCount {
			get { return Composite.Composites.Count;	}
		}

		/// <summary>
		/// Leaves capacity at its default of 50.
		/// </summary>
		public UndoRedoManager(ScenEdit _appRef)
		{
			this.myResManager = new ResourceManager("SimMan.skagerak_common_scenario_files.myResources", Assembly.GetCallingAssembly());

			MainApp					= _appRef;
			undoList				= new ArrayList();
			redoList				= new ArrayList();
		}

		/// <summary>
		/// The capacity given here limits both lists. For example, with 0 every push is followed at
		/// once by RemoveAt(0), so a list never keeps an entry.
		/// </summary>
		public UndoRedoManager(ScenEdit _appRef, int _capacity)
		{
			this.myResManager = new ResourceManager("SimMan.skagerak_common_scenario_files.myResources", Assembly.GetCallingAssembly());

			MainApp					= _appRef;
			capacity				= _capacity;
			undoList				= new ArrayList();
			redoList				= new ArrayList();
		}

		/// <summary>
		/// Drops both histories and then disables both buttons, because updateButtons sees two
		/// empty lists.
		/// </summary>
		public void clearStack()
		{
			undoList.Clear();
			redoList.Clear();
			updateButtons();
		}

		/// <summary>
		/// Mirrors the list state onto MainApp. A non-empty list enables its button and sets the
		/// tooltip to the translated tool text followed by the top item's description in quotes; an
		/// empty list disables the button and clears the tooltip.
		/// </summary>
		private void updateButtons()
		{
			if(canUndo())
			{
				MainApp.UndoItems		= true;
				// Descriptions are stored already wrapped in quotes. They are stripped so the text
				// can go through resTranslate as a plain key, then wrapped in quotes once more;
				// for example "\"Add Frame\"" is looked up as Add Frame.
				MainApp.setUndoTooltip( Params.resTranslate("undoToolText")+" \""+Params.resTranslate(getNextUndoDescription().Replace("\"", ""))+"\"" );
			}
			else
			{
				MainApp.UndoItems		= false;
				MainApp.setUndoTooltip( "" );
			}

			if(canRedo())
			{
				MainApp.RedoItems	= true;
				MainApp.setRedoTooltip( Params.resTranslate("redoToolText")+" \""+Params.resTranslate(getNextRedoDescription().Replace("\"", ""))+"\"" );
			}
			else
			{
				MainApp.RedoItems	= false;
				MainApp.setRedoTooltip( "" );
			}
		}

		/// <summary>
		/// Returns an empty string when there is nothing to undo; otherwise returns the description
		/// of the last element.
		/// </summary>
		public string getNextUndoDescription()
		{
			if(undoList.Count == 0)
			{
				return "";
			}

			return ((UndoItem)undoList[undoList.Count - 1]).Description;
		}

		/// <summary>
		/// Same as getNextUndoDescription, read from redoList.
		/// </summary>
		public string getNextRedoDescription()
		{
			if(redoList.Count == 0)
			{
				return "";
			}

			return ((UndoItem)redoList[redoList.Count - 1]).Description;
		}

		public bool canUndo()
		{
			return undoList.Count > 0;
		}

		public bool canRedo()
		{
			return redoList.Count > 0;
		}

		/// <summary>
		/// If a composite is already open, this does nothing, so the children gathered so far are
		/// kept.
		/// </summary>
		public void startComposite()
		{
			if( !isDoingComposite )
			{
				isDoingComposite	= true;
				Composite			= new UndoItem("Remove\nComposite\n", "\"" + Params.resTranslate("Remove Selection") + "\"");
			}
		}

		/// <summary>
		/// Pushes the accumulator even when it has no children, then runs doCommon. That clears the
		/// redo list and trims the undo list like any other recorded edit.
		/// </summary>
		public void finishComposite()
		{
			if( isDoingComposite )
			{
				isDoingComposite	= false;
				undoList.Add(		Composite );

				// With exactly one child, the group takes that child's description, so the tooltip
				// names the specific removed item instead of the selection.
				if( Composite.Composites.Count == 1 )
				{
					Composite.Description = ((UndoItem)Composite.Composites[0]).Description;
				}

				// A new accumulator is needed because the old one now sits on undoList; later
				// addXToComposite calls would otherwise change a recorded history entry.
				Composite			= new UndoItem("Remove\nComposite\n", "\"" + Params.resTranslate("Remove Selection") + "\"");
				doCommon();
			}
		}

		/// <summary>
		/// Drops any gathered children without recording them and closes the composite.
		/// </summary>
		public void resetComposite()
		{					
			isDoingComposite		= false;
			Composite				= new UndoItem("Remove\nComposite\n", "\"" + Params.resTranslate("Remove Selection") + "\"");
		}

		/// <summary>
		/// Returns quietly when there is nothing to undo. Otherwise it moves the top item to
		/// redoList before replaying it, so the item stays on redoList even if its replay throws.
		/// </summary>
		public void undo()
		{
			if(undoList.Count == 0)
			{
				return;
			}

			string						delims					= Convert.ToString("\n");

			string						cmds					= null;
			string						cType					= null;
			ArrayList					args					= new ArrayList();

			UndoItem					item					= (UndoItem)undoList[undoList.Count - 1];

			undoList.RemoveAt(undoList.Count - 1);
			redoList.Add(item);

			// Keeps the redo list within capacity by discarding its oldest entry.
			if(redoList.Count > capacity)
			{
				redoList.RemoveAt(0);
			}

			/*
			 * sets a reference in case bug will be found in the "undo" method.
			 */
			pendingDebugItem = item;

			// Buttons are refreshed before the replay runs, so the tooltips already show the new
			// list tops even if the replay fails.
			updateButtons();

			// The first token is the verb and the second is the kind; handlers that get the whole
			// item tokenize UndoString again themselves.
			SimMan.SupportClass.Tokenizer tokInstance = new SimMan.SupportClass.Tokenizer(item.UndoString, delims);

			if(tokInstance.HasMoreTokens())
			{
				cmds = tokInstance.NextToken();
			}

			if(tokInstance.HasMoreTokens())
			{
				cType = tokInstance.NextToken();
			}

			// Remove, Paste and Change handlers receive the whole item because they may need its
			// Composites. These calls sit outside the try block, so an UndoRedoException from them
			// reaches the caller.
			if(cmds.Equals("Remove"))
			{
				undoRemove(item);
				return;
			}

			if(cmds.Equals("Paste"))
			{
				undoPaste(item);
				return;
			}

			if(cmds.Equals("Change"))
			{
				undoChange(item);
				return;
			}

			// Only the Add path gets here; the remaining lines become the positional arguments.
			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextLine() );

			// This throw is also outside the try block and reaches the caller.
			if(cmds == null || cType == null)
			{
				throw new UndoRedoException("");
			}

			// Only an UndoRedoException raised while replaying an Add is caught. It is logged
			// together with the pending item's description and not rethrown.
			try
			{
				if(cmds.Equals("Add"))
				{
					undoAdd(cType, args);
				}
			}
			catch(UndoRedoException ure)
			{
				Params.log(DateTime.Now.ToString() + " (UndoRedoManager.cs) undo(): " + ure.Message);
				Params.log("    Item description is: " + (pendingDebugItem == null ? "null" : pendingDebugItem.Description));
				Params.dbPriOut("undo redo exception was caught! " + ure.Message, 3);
			}
		}

		/// <summary>
		/// Reverses a paste. A Composite record recurses into its children, which Pasted built as
		/// Paste Frame and Paste Connection records. Arguments are split with NextToken here, while
		/// the other handlers use NextLine.
		/// </summary>
		private void undoPaste(UndoItem _undoitem)
		{
			string						delims					= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance			= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);
			tokInstance.NextToken();
			string						cType					= tokInstance.NextToken();
			ArrayList					args					= new ArrayList();

			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextToken() );

			// The composite parent's own arguments, the pasted description text, are not used when
			// undoing.
			if(cType.Equals("Composite"))
			{
				foreach(UndoItem item in _undoitem.Composites)
				{
					undoPaste(item);
				}
			}

			else if(cType.Equals("Frame"))
			{
				// The frame is found by the nativeID that Pasted recorded. It is removed from the
				// panel, and its display title is freed from the name mapping.
				FrameIconComponent		f						= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				MainApp.panel2.Controls.Remove(f);
				MainApp.removeNameMapping(f.GetDisplayTitle());
			}

			else if(cType.Equals("Connection"))
			{
				// Removes the first connection whose source id, destination id and start area text
				// all match. If none matches, nothing is removed and no exception is thrown.
				foreach(Connection con in MainApp.theConnections)
				{
					string				sourceName				= con.sourceComponent.nativeID;
					string				destName				= con.destComponent.nativeID;

					if(sourceName.Equals( (string)args[0] ) && destName.Equals( (string)args[1] ) && con.StartArea.ToString().Equals( (string)args[2] ))
					{
						MainApp.theConnections.Remove(con);
						MainApp.updateAllCanvasConnectionFlags();
						// Returning right after Remove keeps the foreach from continuing over the
						// changed collection.
						return;
					}
				}
			}
		}

		/// <summary>
		/// Restores the old half of a Change record. Each kind reads its old values from fixed
		/// argument positions, and redoChange reads the new values from the other positions of the
		/// same record.
		/// </summary>
		private void undoChange(UndoItem _undoitem)
		{
			string						delims							= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);
			tokInstance.NextToken();
			string						cType							= tokInstance.NextToken();
			ArrayList					args							= new ArrayList();

			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextLine() );

			if(cType.Equals("Action"))
			{
				// Layout: 0 type, 1 frame, 2-4 old attributes/code/id, 5-7 new ones.
				if(args.Count != CHANGEACTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		theic							= MainApp.stringToFrameIconComponent( (string)args[1] );

				if(theic == null)
				{
					throw new UndoRedoException("");
				}

				// No index is recorded for changes, so the first action in the list whose name
				// equals the recorded type gets the old values. If none matches, the method throws
				// after the loop.
				foreach(ActionListObject alo in theic.actionList)
				{
					if(alo.Name.Equals( (string)args[0] ))
					{
						alo.Attributes				= (string)args[2];
						alo.AssociatedCode			= (string)args[3];
						alo.Identification			= (string)args[4];
						
						theic.CallCalculateBoxSizeAndRedrawActions();
						return;
					}
				}

				throw new UndoRedoException("");
			}

			else if(cType.Equals("Event"))
			{
				// Layout: 0 new type, 1 old type, 2 frame, 3 output field, 4-6 old
				// attributes/code/text, 7-9 new ones.
				if(args.Count != CHANGEEVENTCOUNT)
				{
					throw new UndoRedoException("Wrong number of arguments to undo 'change event' method: " + args.Count);
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[2] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32((string)args[3]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				// A single space is the placeholder ChangedEvent writes for a null old value and
				// is turned back into null here; for example an event added where there was none
				// reverts to a null OutputType.
				tempmc.OutputType		= (((string)args[1]).Equals(" "))	? null : (string)args[1];
				tempmc.OutputAttr		= (((string)args[4]).Equals(" "))	? null : (string)args[4];
				tempmc.OutputCode		= (((string)args[5]).Equals(" "))	? null : (string)args[5];
				tempmc.OutputText		= (((string)args[6]).Equals(" "))	? null : (string)args[6];

				// RestoreText redraws the canvas from the fields just assigned.
				tempfr.RestoreText(tempmc);
			}

			else if(cType.Equals("Comment"))
			{
				// Layout: 0 frame, 1 output field, 2-3 old comment and output text, 4-5 new ones.
				if(args.Count != CHANGECOMMENTCOUNT)
				{
					throw new UndoRedoException("Wrong number of arguments to undo method");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32((string)args[1]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				tempmc.Comment					= (string)args[2];
				tempmc.CommentOutputText		= (string)args[3];

				tempfr.RestoreText( tempmc );
			}

			else if(cType.Equals("FrameDisplayName"))
			{
				// Layout: 0 frame, 1 old title, 2 new title. No argument count is checked for this
				// kind.
				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				tempfr.SetDisplayTitle( (string)args[1] );
			}

			else if(cType.Equals("FrameSize"))
			{
				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				// Arguments 1 and 2 hold the previous width and height; 3 and 4 hold the new size,
				// which redo uses.
				Size					prevSize						= new Size( Convert.ToInt32((string)args[1]), Convert.ToInt32((string)args[2]) );
				tempfr.setSize(prevSize);
			}

			else if(cType.Equals("FrameLocation"))
			{
				if(args.Count != CHANGEFRAMELOCATIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				// The record stores the move as a delta, so undo translates by its negation; a
				// move recorded as (15, -4) is undone with translate(-15, 4).
				Point					offset							= new Point(-1 * Convert.ToInt32((string)args[1]), -1 * Convert.ToInt32((string)args[2]) );
				tempfr.translate(offset);
			}

			else if(cType.Equals("FrameLocationComposite"))
			{
				// The children are the per-frame FrameLocation records built by
				// ChangedFrameLocationComposite, and each one is reversed in turn.
				foreach(UndoItem rem in _undoitem.Composites)
				{
					undoChange(rem);
				}
			}
		}

		/// <summary>
		/// Undoes an add by removing the component specified by _item. The _args array used to identify the component.
		/// </summary>
		private void undoAdd(string _item, ArrayList _args)
		{
			if(_item.Equals("FrameIconComponent"))
			{
				// Layout: name, x, y. Only the name is used, to find the frame to remove.
				if(_args.Count != ADDFRAMECOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				MainApp.panel2.Controls.Remove( f );
				MainApp.removeNameMapping(f.GetDisplayTitle());
			}

			else if(_item.Equals("Action"))
			{
				if(_args.Count != ADDACTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				// Returns right after removing, so the changed list is never enumerated again.
				// Only the action with the recorded type name at the recorded index is removed.
				foreach(ActionListObject alo in f.actionList)
				{
					if( alo.Name.Equals(_args[1] ) && f.actionList.IndexOf(alo) == Convert.ToInt32((string)_args[5]))
					{
						f.actionList.Remove( alo );
						f.CallCalculateBoxSizeAndRedrawActions();

						// MediaAction and XRayAction entries also make ExternalFileManager rebuild
						// its file lists once the action is gone.
						if(alo.Name.Equals("MediaAction") || alo.Name.Equals("XRayAction"))
						{
							ExternalFileManager.get().updateFileLists();
						}
						
						return;
					}
				}

				throw new UndoRedoException("");
			}

			else if(_item.Equals("Connection"))
			{
				if(_args.Count != ADDCONNECTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				// Matches the same three keys that AddedConnection recorded: source id,
				// destination id and start area text. The Label/Line token is not compared.
				foreach(Connection con in MainApp.theConnections)
				{
					string				source							= con.sourceComponent.nativeID;
					string				dest							= con.destComponent.nativeID;

					if(source.Equals( (string)_args[0] ) && dest.Equals( (string)_args[1] ) && con.StartArea.ToString().Equals( (string)_args[2] ))
					{
						MainApp.theConnections.Remove(con);
						MainApp.updateAllCanvasConnectionFlags();
						return;
					}
				}

				throw new UndoRedoException("");
			}

			else if(_item.Equals("Comment"))
			{
				// Clears the comment from the output canvas; the recorded comment text in
				// arguments 2 and 3 is used only by redo.
				if(_args.Count != ADDCOMMENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );
				MyCanvas				mc								= f.getCanvasFromPartNum( Convert.ToInt32((string)_args[1])  );

				if(f == null || mc == null)
				{
					throw new UndoRedoException("");
				}

				mc.Comment					= null;
				mc.CommentOutputText		= null;
				mc.Invalidate();
			}

			else if(_item.Equals("Event"))
			{
				// The object type comes first in an Add Event record, so the frame is read from
				// index 1 and the output field from index 2.
				if(_args.Count != ADDEVENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[1] );
				MyCanvas				mc								= f.getCanvasFromPartNum( Convert.ToInt32((string)_args[2]) );

				if(f == null || mc == null)
				{
					throw new UndoRedoException("");
				}

				// Clearing all four output fields empties the canvas, and RestoreText redraws it
				// in that empty state.
				mc.OutputCode				= null;
				mc.OutputText				= null;
				mc.OutputAttr				= null;
				mc.OutputType				= null;

				f.RestoreText(mc);
			}

			else if(_item.Equals("Output"))
			{
				// Takes the output canvas off the frame's controls and outputEvents, lowers the
				// frame's output counter and resizes the frame box.
				if(_args.Count != ADDOUTPUTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );
				MyCanvas				mc								= f.getCanvasFromPartNum( Convert.ToInt32( (string)_args[1] ));

				f.Controls.Remove( mc );
				f.outputEvents.Remove( mc );
				f.decOutputCounter();
				f.CallCalculateBoxSizeAndRedrawActions();
			}
		}

		/// <summary>
		/// Rebuilds what a Remove record took away. Single records restore one element from their
		/// positional arguments; composite and frame records also replay their children.
		/// </summary>
		private void undoRemove(UndoItem _undoitem)
		{
			string						delims							= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);

			tokInstance.NextToken();
			string						cType							= tokInstance.NextToken();
			ArrayList					args							= new ArrayList();

			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextLine() );

			// Children are replayed in kind order: frames, then output fields, then connections,
			// then the rest (actions, events, comments). This puts frames and output fields back
			// before records that look them up by name or output number.
			if(cType.Equals("Composite"))
			{
				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Remove\nFrame"))
					{
						undoRemove(rem);
					}
				}

				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Remove\nOutput"))
					{
						undoRemove(rem);
					}
				}

				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Remove\nConnection"))
					{
						undoRemove(rem);
					}
				}

				// Change FrameLocation children also pass through this loop, where undoRemove
				// matches no kind for them and does nothing.
				foreach(UndoItem rem in _undoitem.Composites)
				{
					if( !rem.UndoString.StartsWith("Remove\nFrame") &&
						!rem.UndoString.StartsWith("Remove\nOutput") &&
						!rem.UndoString.StartsWith("Remove\nConnection") )
					{
						undoRemove(rem);
					}
				}

				// Moves made during the grouped operation are reversed last, after every removed
				// element has been restored.
				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Change\nFrameLocation"))
					{
						undoChange(rem);
					}
				}

				// The panel and all connections are repainted once, after every child has been
				// replayed.
				MainApp.panel2.Invalidate();
				MainApp.panel2.Update();
				MainApp.drawAllConnections();
			}

			else if(cType.Equals("Frame"))
			{
				// Layout: 0 frame id, 1-2 absolute position, 3 output count, 4 display title.
				if(args.Count != REMOVEFRAMECOUNT)
				{
					throw new UndoRedoException("Undo Remove Frame threw exception!");
				}

				int						atX								= Convert.ToInt32((string)args[1]);
				int						atY								= Convert.ToInt32((string)args[2]);

				// RemovedFrame stored the position through getAbsPosition; getRelPosition converts
				// it back to panel coordinates before the frame is created.
				Point					newAtRel						= MainApp.getRelPosition( new Point(atX, atY) );
				FrameIconComponent		f								= MainApp.createFrame( (string)args[0], newAtRel.X, newAtRel.Y );

				if(f == null)
				{
					throw new UndoRedoException("Undo Remove Frame threw Exception!");
				}

				MainApp.panel2.Controls.Add(f);
				f.SetDisplayTitle( (string)args[4] );

				/*
				 *	check how many outputs in frame.
				 *	3 is the default value for each frame.
				 */
				for(int a = Convert.ToInt32((string)args[3]), i = 0; i < (a - 3); i++)
				{
					// Adds only the outputs beyond three. For example, a recorded count of 5 gives
					// two addOutput calls, and a count of 3 or less gives none.
					f.addOutput();
				}

				// The frame's actions, events and comments are replayed after its outputs exist,
				// so their output numbers resolve to canvases.
				foreach(UndoItem rem in _undoitem.Composites)
				{
					undoRemove(rem);
				}

				f.CallCalculateBoxSizeAndRedrawActions();
			}

			else if(cType.Equals("Event"))
			{
				if(args.Count != REMOVEEVENTCOUNT)
				{
					throw new UndoRedoException("Undo Remove Event threw exception");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32((string)args[1]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				// Unlike undoChange, the four fields are assigned as recorded, with no
				// single-space conversion.
				tempmc.OutputType = (string)args[2];
				tempmc.OutputAttr = (string)args[3];
				tempmc.OutputCode = (string)args[4];
				tempmc.OutputText = (string)args[5];

				tempfr.RestoreText(tempmc);
				// Connection flags are refreshed because the restored event may change which
				// canvases show connections.
				MainApp.updateAllCanvasConnectionFlags();
			}

			else if(cType.Equals("Action"))
			{
				// Layout: 0 frame, 1 action name, 2 index, 3 attributes, 4 code, 5 id. The
				// ActionListObject constructor takes name, id, code and attributes in that order.
				if(args.Count != REMOVEACTIONCOUNT)
				{
					throw new UndoRedoException("fel count: " + args.Count);
				}

				FrameIconComponent		tempic							= MainApp.stringToFrameIconComponent( (string)args[0] );
			
				if( tempic == null )
				{
					throw new UndoRedoException("FrameIconComponent does not exist");
				}

				int						index							= Convert.ToInt32((string)args[2]);

				// An index equal to Count is allowed and appends. For a list of 4 entries, index 4
				// appends, index 2 inserts before the old third entry, and index 5 throws.
				if(tempic.actionList.Count < index)
				{
					throw new UndoRedoException("wrong index");
				}
			
				ActionListObject		newAction						= new ActionListObject((string)args[1], (string)args[5], (string)args[4], (string)args[3]);

				// For MediaAction and XRayAction, the stored attributes are unpacked into a fresh
				// scenario element, and attributes, code and id are then taken from that element.
				// Params.isPasting is raised only around the unpack call, and the element is
				// disposed afterwards.
				if( (newAction.Name.Equals("MediaAction")) || (newAction.Name.Equals("XRayAction")) )
				{
					ScenarioElement		mea								= ScenEdit.getScenarioElement(newAction.Name);

					if(mea != null)
					{
						Params.isPasting							= true;

						mea.UnPackAttributes(newAction.Attributes);

						Params.isPasting							= false;

						newAction.Attributes						= mea.getAttributes();
						newAction.AssociatedCode					= mea.getAssociatedCode();
						newAction.Identification					= mea.getIdentification();

						mea.Dispose();
					}
				}

				if(tempic.actionList.Count == index)
				{
					tempic.actionList.Add( newAction );
				}

				else
				{
					tempic.actionList.Insert(index, newAction );
				}

				tempic.CallCalculateBoxSizeAndRedrawActions();
			}

			else if(cType.Equals("Connection"))
			{
				// Argument 2 is the start area as a number, and argument 3 turns into the label
				// flag when it reads Label.
				if(args.Count != REMOVECONNECTIONCOUNT)
				{
					throw new UndoRedoException("Undo Remove Connection threw exception");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)args[0] );
				FrameIconComponent		f2								= MainApp.stringToFrameIconComponent( (string)args[1] );
				Connection				newcon							= new Connection(f, f2, Convert.ToInt32((string)args[2]), 1, ((string)args[3]).Equals("Label") ? true : false);

				MainApp.addConnection(newcon);
				MainApp.updateAllCanvasConnectionFlags();
			}

			else if(cType.Equals("Comment"))
			{
				if(args.Count != REMOVECOMMENTCOUNT)
				{
					throw new UndoRedoException("Undo Remove Comment threw exception!");
				}

				FrameIconComponent		tempic							= MainApp.stringToFrameIconComponent( (string)args[0] );
				// The comment and its output text are written back to the recorded output canvas,
				// which is then repainted.
				int						outputField						= Convert.ToInt32((string)args[1]);
				MyCanvas				tempcanvas						= tempic.getCanvasFromPartNum( outputField );

				if(tempic == null)
				{
					throw new UndoRedoException("");
				}

				tempcanvas.Comment					= (string)args[2];
				tempcanvas.CommentOutputText		= (string)args[3];
				tempcanvas.Invalidate();
			}

			else if(cType.Equals("Output"))
			{
				// Two arguments mean the output had no comment; four mean RemovedOutput also
				// stored its comment pair.
				if(args.Count < REMOVEOUTPUTCOUNT)
				{
					throw new UndoRedoException("Undo Remove Output threw exception. too few arguments stored.");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(f == null)
				{
					throw new UndoRedoException("null reference in Undo Remove Output");
				}

				int						outputField						= Convert.ToInt32((string)args[1]);
				// The field is inserted back at its recorded number and that canvas is fetched, so
				// a saved comment and any child records land on it.
				f.insertOutputField(outputField);
				MyCanvas				newMyCanvas						= f.getCanvasFromPartNum( outputField );

				// For example, "Remove\nOutput\nF\n2\nnote\ntext" yields four arguments and
				// restores the comment on field 2.
				if(args.Count > REMOVEOUTPUTCOUNT)
				{
					newMyCanvas.Comment					= (string)args[2];
					newMyCanvas.CommentOutputText		= (string)args[3];
				}

				foreach(UndoItem rem in _undoitem.Composites)
				{
					undoRemove(rem);
				}
			}
		}

		/// <summary>
		/// Mirror of undo. It moves the top redo item back onto undoList (trimming the oldest entry
		/// past capacity) and refreshes the buttons before replaying. Here every verb runs inside
		/// the try block, so an UndoRedoException from any handler is logged and swallowed.
		/// </summary>
		public void redo()
		{
			if(redoList.Count == 0)
			{
				return;
			}

			string						delims							= Convert.ToString("\n");

			string						cmds							= null;
			string						cType							= null;
			ArrayList					args							= new ArrayList();
			UndoItem					item							= (UndoItem)redoList[redoList.Count - 1];
			string						undoItemString					= item.UndoString;

			redoList.RemoveAt(redoList.Count - 1);
			undoList.Add(item);

			if(undoList.Count > capacity)
			{
				undoList.RemoveAt(0);
			}

			/*
			 * sets a reference in case bug will be found in the "redo" method.
			 */
			pendingDebugItem = item;

			updateButtons();

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(undoItemString, delims);

			if(tokInstance.HasMoreTokens())
			{
				cmds = tokInstance.NextToken();
			}

			if(tokInstance.HasMoreTokens())
			{
				cType = tokInstance.NextToken();
			}

			try
			{
			if(cmds.Equals("Remove"))
			{
				redoRemove(item);
			}

			else if(cmds.Equals("Paste"))
			{
				redoPaste(item);
			}

			else if(cmds.Equals("Change"))
			{
				redoChange(item);
			}

			else
			{
				while(tokInstance.HasMoreTokens())
					args.Add( tokInstance.NextLine() );

				if(cmds == null || cType == null)
				{
					throw new UndoRedoException("");
				}

				if(cmds.Equals("Add"))
				{
					redoAdd(cType, args);
				}
			}
			}
			catch(UndoRedoException ure)
			{
				Params.log(DateTime.Now.ToString() + " (UndoRedoManager.cs) redo(): " + ure.Message);
				Params.dbPriOut("undo redo exception was caught! " + ure.Message, 3);
			}

		}

		/// <summary>
		/// Only a Composite paste is replayed. The text after the "Paste\nComposite\n" prefix,
		/// which is 16 characters, is the description that Pasted stored, and it goes back through
		/// pasteFromString.
		/// </summary>
		private void redoPaste(UndoItem _undoitem)
		{
			string						delims							= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);
			tokInstance.NextToken();

			string						cType							= tokInstance.NextToken();

			if(cType.Equals("Composite"))
			{
				int					calculateOffset							= ("Paste\nComposite\n").Length;
				string				undoItemString							= (_undoitem.UndoString).Substring(calculateOffset);

				MainApp.pasteFromString(undoItemString);
			}
		}

		/// <summary>
		/// Reapplies an Add record from its positional arguments.
		/// </summary>
		private void redoAdd(string _item, ArrayList _args)
		{
			if(_item.Equals("FrameIconComponent"))
			{
				if(_args.Count != ADDFRAMECOUNT)
				{
					throw new UndoRedoException("Redo Add Frame threw connection");
				}

				// Recorded coordinates are treated as absolute and converted to panel coordinates
				// before the frame is created, as in undoRemove's Frame branch.
				Point					atAbsPoint						= new Point( Convert.ToInt32((string)_args[1]), Convert.ToInt32((string)_args[2]) );
				Point					relToPanel2						= MainApp.getRelPosition(atAbsPoint);
				FrameIconComponent		newFrame						= MainApp.createFrame( (string)_args[0], relToPanel2.X, relToPanel2.Y );

				if(newFrame == null)
				{
					throw new UndoRedoException("");
				}

				MainApp.panel2.Controls.Add(newFrame);
			}

			else if(_item.Equals("Comment"))
			{
				if(_args.Count != ADDCOMMENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				MyCanvas				mc								= f.getCanvasFromPartNum( Convert.ToInt32((string)_args[1]) );

				mc.Comment					= (string)_args[2];
				mc.CommentOutputText		= (string)_args[3];
				mc.Invalidate();
			}

			else if(_item.Equals("Action"))
			{
				if(_args.Count != ADDACTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)_args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				// Arguments 1, 4, 3 and 2 map the record's type, id, code and attributes onto the
				// constructor's order.
				ActionListObject		newAction						= new ActionListObject((string)_args[1], (string)_args[4], (string)_args[3], (string)_args[2]);

				if( (newAction.Name.Equals("MediaAction")) || (newAction.Name.Equals("XRayAction")) )
				{
					ScenarioElement		mea = ScenEdit.getScenarioElement(newAction.Name);
					if(mea != null)
					{
						Params.isPasting	= true;
						mea.UnPackAttributes(newAction.Attributes);
						Params.isPasting	= false;

						newAction.Attributes			= mea.getAttributes();
						newAction.AssociatedCode		= mea.getAssociatedCode();
						newAction.Identification		= mea.getIdentification();

						mea.Dispose();
					}
				}

				// Unlike undoRemove, there is no index check; the action is inserted at the
				// recorded position.
				f.actionList.Insert( Convert.ToInt32( (string)_args[5]), newAction );
				f.CallCalculateBoxSizeAndRedrawActions();
			}

			else if(_item.Equals("Event"))
			{
				if(_args.Count != ADDEVENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f							= MainApp.stringToFrameIconComponent( (string)_args[1] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				MyCanvas				mc							= f.getCanvasFromPartNum( Convert.ToInt32((string)_args[2]) );

				// Index 0 holds the event's object type, and indexes 3-5 fill the remaining output
				// fields.
				mc.OutputType				= (string)_args[0];
				mc.OutputAttr				= (string)_args[3];
				mc.OutputCode				= (string)_args[4];
				mc.OutputText				= (string)_args[5];
				f.RestoreText(mc);
			}

			else if(_item.Equals("Output"))
			{
				if(_args.Count != ADDOUTPUTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f							= MainApp.stringToFrameIconComponent( (string)_args[0] );

				// Appends an output through addOutput; the recorded field number is only counted,
				// not passed on.
				f.addOutput();
			}

			else if(_item.Equals("Connection"))
			{
				if(_args.Count != ADDCONNECTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		f							= MainApp.stringToFrameIconComponent( (string)_args[0] );
				FrameIconComponent		f2							= MainApp.stringToFrameIconComponent( (string)_args[1] );

				Connection				newcon						= new Connection(f, f2, Convert.ToInt32((string)_args[2]), 1, ((string)_args[3]).Equals("Label") ? true : false);

				MainApp.addConnection(newcon);
				MainApp.updateAllCanvasConnectionFlags();
			}
		}

		/// <summary>
		/// Applies the new half of a Change record, reading the positions that undoChange skips.
		/// </summary>
		private void redoChange(UndoItem _undoitem)
		{
			string						delims							= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);
			tokInstance.NextToken();

			string						cType							= tokInstance.NextToken();
			ArrayList					args							= new ArrayList();

			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextLine() );

			if(cType.Equals("Action"))
			{
				if(args.Count != CHANGEACTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		theic							= MainApp.stringToFrameIconComponent( (string)args[1] );

				if(theic == null)
				{
					throw new UndoRedoException("");
				}

				foreach(ActionListObject alo in theic.actionList)
				{
					if(alo.Name.Equals( (string)args[0] ))
					{
						// New attributes, code and id sit at indexes 5-7. As in undoChange, the
						// first action whose name matches gets them.
						alo.Attributes				= (string)args[5];
						alo.AssociatedCode			= (string)args[6];
						alo.Identification			= (string)args[7];

						theic.CallCalculateBoxSizeAndRedrawActions();
						return;
					}
				}

				throw new UndoRedoException("");
			}

			else if(cType.Equals("Event"))
			{
				if(args.Count != CHANGEEVENTCOUNT)
				{
					throw new UndoRedoException("Wrong number of arguments to undo method");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[2] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32( (string)args[3]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				// Index 0 is the new type and 7-9 are the new values. A value that is exactly a
				// single space becomes null.
				tempmc.OutputType		= ( ((string)args[0]).Equals(" ") )	? null : (string)args[0];
				tempmc.OutputAttr		= ( ((string)args[7]).Equals(" ") )	? null : (string)args[7];
				tempmc.OutputCode		= ( ((string)args[8]).Equals(" ") )	? null : (string)args[8];
				tempmc.OutputText		= ( ((string)args[9]).Equals(" ") )	? null : (string)args[9];

				tempfr.RestoreText(tempmc);
			}

			else if(cType.Equals("Comment"))
			{
				if(args.Count != CHANGECOMMENTCOUNT)
				{
					throw new UndoRedoException("Wrong number of arguments to undo method");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32((string)args[1]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				// Indexes 4 and 5 hold the new comment and comment output text.
				tempmc.Comment					= (string)args[4];
				tempmc.CommentOutputText		= (string)args[5];

				tempfr.RestoreText( tempmc );
			}

			else if(cType.Equals("FrameDisplayName"))
			{
				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				// Index 2 holds the new display title.
				tempfr.SetDisplayTitle( (String)args[2] );
			}

			else if(cType.Equals("FrameSize"))
			{
				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				// Indexes 3 and 4 hold the new width and height.
				Size					newSize							= new Size(Convert.ToInt32((string)args[3]), Convert.ToInt32((string)args[4]));

				tempfr.setSize(newSize);
			}

			else if(cType.Equals("FrameLocation"))
			{
				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempfr == null)
				{
					throw new UndoRedoException("");
				}

				// The recorded delta is applied as stored, the opposite of undoChange's negation.
				// No argument count is checked here.
				Point					offset							= new Point(Convert.ToInt32((string)args[1]), Convert.ToInt32((string)args[2]));
				tempfr.translate(offset);
			}

			else if(cType.Equals("FrameLocationComposite"))
			{
				foreach(UndoItem rem in _undoitem.Composites)
				{
					redoChange(rem);
				}
			}
		}

		private void redoRemove(UndoItem _undoitem)
		{
			string						delims							= Convert.ToString("\n");

			SimMan.SupportClass.Tokenizer tokInstance					= new SimMan.SupportClass.Tokenizer(_undoitem.UndoString, delims);

			tokInstance.NextToken();
			string						cType							= tokInstance.NextToken();
			ArrayList					args							= new ArrayList();

			while(tokInstance.HasMoreTokens())
				args.Add( tokInstance.NextLine() );

			// Replays children in this order: connections, then events, then everything else, then
			// FrameLocation moves.
			if(cType.Equals("Composite"))
			{
				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Remove\nConnection"))
					{
						redoRemove(rem);
					}
				}

				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Remove\nEvent"))
					{
						redoRemove(rem);
					}
				}

				// Frames, outputs, actions and comments are removed here. FrameLocation children
				// also reach redoRemove in this loop and match no kind.
				foreach(UndoItem rem in _undoitem.Composites)
				{
					if( !rem.UndoString.StartsWith("Remove\nConnection") &&
						!rem.UndoString.StartsWith("Remove\nEvent") )
					{
						redoRemove(rem);
					}
				}

				foreach(UndoItem rem in _undoitem.Composites)
				{
					if(rem.UndoString.StartsWith("Change\nFrameLocation"))
					{
						redoChange(rem);
					}
				}

				// Flags are refreshed once, after all connections and events of the group are
				// gone.
				MainApp.updateAllCanvasConnectionFlags();
			}

			else if(cType.Equals("Frame"))
			{
				// Removing the frame control also takes its actions and outputs with it, so the
				// frame's child records are not replayed here.
				FrameIconComponent		f								= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(f == null)
				{
					throw new UndoRedoException("");
				}

				MainApp.panel2.Controls.Remove( f );
				MainApp.removeNameMapping(f.GetDisplayTitle());
				ExternalFileManager.get().updateFileLists();
			}

			else if(cType.Equals("Action"))
			{
				if(args.Count != REMOVEACTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		tempic							= MainApp.stringToFrameIconComponent( (string)args[0] );
				int						a								= Convert.ToInt32((string) args[2]);

				// The index must name an existing action; a value equal to or above Count throws
				// before anything is removed.
				if(a >= tempic.actionList.Count)
				{
					throw new UndoRedoException("");
				}

				if(tempic.actionList[a] != null)
				{
					// For MediaAction and XRayAction, the external file lists are refreshed before
					// RemoveAt runs.
					if( ((ActionListObject)tempic.actionList[a]).Name.Equals("MediaAction") || ((ActionListObject)tempic.actionList[a]).Name.Equals("XRayAction") )
					{
						ExternalFileManager.get().updateFileLists();
					}
				}

				tempic.actionList.RemoveAt(a);
				tempic.CallCalculateBoxSizeAndRedrawActions();
			}

			else if(cType.Equals("Event"))
			{
				if(args.Count != REMOVEEVENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );
				MyCanvas				tempmc							= tempfr.getCanvasFromPartNum( Convert.ToInt32((string)args[1]) );

				if(tempfr == null || tempmc == null)
				{
					throw new UndoRedoException("");
				}

				// Clearing all four output fields returns the canvas to having no event.
				tempmc.OutputType			= null;
				tempmc.OutputAttr			= null;
				tempmc.OutputCode			= null;
				tempmc.OutputText			= null;

				tempfr.RestoreText(tempmc);
			}

			else if(cType.Equals("Output"))
			{
				if(args.Count < REMOVEOUTPUTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		tempfr							= MainApp.stringToFrameIconComponent( (string)args[0] );
				int						pcode							= Convert.ToInt32((string)args[1]);
				MyCanvas				tempcanvas						= tempfr.getCanvasFromPartNum( pcode );

				if(tempcanvas == null)
				{
					throw new UndoRedoException("cannot restore Frame. Missing output information");
				}

				// After the canvas is detached, the frame renumbers connections and the remaining
				// output fields for the removed number, lowers its counter and resizes.
				// Invalidate(true) then repaints the whole editor including child controls.
				tempfr.outputEvents.Remove( tempcanvas );
				tempfr.Controls.Remove( tempcanvas );
				tempfr.updateConnectionsOutputRemoved( pcode );
				tempfr.updateOutputFieldsRemoved( pcode );
				tempfr.decOutputCounter();
				tempfr.CallCalculateBoxSizeAndRedrawActions();
				MainApp.Invalidate(true);
			}

			else if(cType.Equals("Connection"))
			{
				if(args.Count != REMOVECONNECTIONCOUNT)
				{
					throw new UndoRedoException("");
				}

				foreach(Connection con in MainApp.theConnections)
				{
					string				sourceString					= con.sourceComponent.nativeID;
					string				destString						= con.destComponent.nativeID;
					
					// Uses the same three-key match as the undo side; if no connection matches,
					// the method throws after the loop.
					if(sourceString.Equals( (string)args[0] ) && destString.Equals( (string)args[1] ) && con.StartArea.ToString().Equals( (string)args[2] ))
					{
						MainApp.theConnections.Remove(con);
						MainApp.updateAllCanvasConnectionFlags();
						return;
					}
				}

				throw new UndoRedoException("");
			}

			else if(cType.Equals("Comment"))
			{
				if(args.Count != REMOVECOMMENTCOUNT)
				{
					throw new UndoRedoException("");
				}

				FrameIconComponent		tempic							= MainApp.stringToFrameIconComponent( (string)args[0] );

				if(tempic == null)
				{
					throw new UndoRedoException("");
				}

				int						outputField						= Convert.ToInt32((string)args[1]);
				MyCanvas				tempcanvas						= tempic.getCanvasFromPartNum( outputField );

				if(tempcanvas == null)
				{
					throw new UndoRedoException("");
				}

				// Only the comment fields are cleared; the output canvas itself stays.
				tempcanvas.Comment					= null;
				tempcanvas.CommentOutputText		= null;
				tempcanvas.Invalidate();
			}
		}

		/// <summary>
		/// For example, AddedFrame("F1", 120, 40) records "Add\nFrameIconComponent\nF1\n120\n40".
		/// Undo finds F1 by name, and redo recreates it at (120, 40) converted to panel
		/// coordinates.
		/// </summary>
		public void AddedFrame(string _name, int _x, int _y)
		{
			UndoItem					item							= new UndoItem("Add\nFrameIconComponent\n" + _name + "\n" + _x + "\n" + _y, "\"" + Params.resTranslate("Add Frame") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void AddedAction(string _framename, string _objecttype, string _attr, string _code, string _id, int _indexInActionList)
		{
			// The recorded index lets undoAdd remove exactly this entry and lets redoAdd insert it
			// back at the same position.
			string						undoItemString					= "Add\nAction\n" + _framename + "\n" + _objecttype + "\n" + _attr + "\n" + _code + "\n" + _id + "\n" + _indexInActionList.ToString();
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("AddActionItemText") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void AddedComment(string _framename, int _outputField, string _comment, string _commentOutputText)
		{
			// Four arguments after the kind, matching ADDCOMMENTCOUNT.
			string						undoItemString					= "Add\nComment\n" + _framename + "\n" + _outputField + "\n" + _comment + "\n" + _commentOutputText;
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("AddCommentText") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void AddedConnection(Connection con)
		{
			string						sourceString					= con.sourceComponent.nativeID;
			string						destString						= con.destComponent.nativeID;

			// StartArea is written with its string form, which is the same form undo and redo
			// compare against con.StartArea.ToString().
			UndoItem					item							= new UndoItem("Add\nConnection\n" + sourceString + "\n" + destString + "\n" + con.StartArea + "\n" + ((con.StateLabel) ? "Label" : "Line"), "\"" + Params.resTranslate("Add Connection") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void AddedEvent(string _objectType, string _frameName, int _outputField, string _attributes, string _code, string _id)
		{
			// The object type comes before the frame name, which is why the Event handlers read
			// the frame from index 1.
			string						undoItemString					= "Add\nEvent\n" + _objectType + "\n" + _frameName + "\n" + _outputField + "\n" + _attributes + "\n" + _code + "\n" + _id;
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Add Event") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void AddedOutput(string _frameName, int _outputField)
		{
			// Only the frame and field number are kept; undo removes that canvas and redo appends
			// a new one.
			string						undoItemString					= "Add\nOutput\n" + _frameName + "\n" + _outputField;
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Add Event Output Field") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void ChangedFrameDisplayName(string _frameName, string _oldDisplayName, string _newDisplayName)
		{
			// Old title at index 1 and new title at index 2, read by undoChange and redoChange
			// respectively.
			string						undoItemString					= "Change\nFrameDisplayName\n" + _frameName + "\n" + _oldDisplayName + "\n" + _newDisplayName + "\n";
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Modify Name") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void ChangedFrameSize(string _frameName, Size _previousSize, Size _newSize)
		{
			// Old width and height come first, then the new ones, giving the 1-2 and 3-4 positions
			// the FrameSize handlers read.
			string						undoItemString					= "Change\nFrameSize\n" + _frameName + "\n" + _previousSize.Width + "\n" + _previousSize.Height + "\n" + _newSize.Width + "\n" + _newSize.Height + "\n";
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Modify Frame Size") + "\"");

			undoList.Add(item);
			doCommon();
		}

		/// <summary>
		/// Recorded as a single undo step. Undo and redo replay its FrameLocation children
		/// through the Change path.
		/// </summary>
		public void ChangedFrameLocationComposite(StringCollection _frameNames, Point _offset)
		{
			// The parent record carries no arguments of its own. It gets one FrameLocation child
			// per name, all with the same offset, and an empty collection still records a parent
			// with no children.
			UndoItem					item							= new UndoItem("Change\nFrameLocationComposite\n", "\"" + Params.resTranslate("Move Selection") + "\"");

			foreach(string sz in _frameNames)
			{
				item.addComposite( ChangedFrameLocation(sz, _offset) );
			}

			undoList.Add(item);
			doCommon();
		}

		/// <summary>
		/// Builds a FrameLocation record without pushing it; the result becomes a child of a move
		/// composite or of the removal accumulator.
		/// </summary>
		private UndoItem ChangedFrameLocation(string _frameName, Point _offset)
		{
			string						undoItemString					= "Change\nFrameLocation\n" + _frameName + "\n" + _offset.X + "\n" + _offset.Y;
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Move Frame") + "\"");

			return item;
		}

		public void ChangedAction(string _objectType, string _frameName, string _oldattribs, string _oldCode, string _oldID, string _newAttribs, string _newCode, string _newID)
		{
			// Old values at argument indexes 2-4 and new values at 5-7, after type and frame.
			string						undoItemString					= "Change\nAction\n" + _objectType + "\n" + _frameName + "\n" + _oldattribs + "\n" 
																			+ _oldCode + "\n" + _oldID + "\n" + _newAttribs + "\n" 
																			+ _newCode + "\n" + _newID;

			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Modify Action Item") + "\"");
			undoList.Add(item);
			doCommon();
		}

		public void ChangedEvent(string _objectType, string _oldObjectType, string _frameName, int _outputField, string _oldattribs, string _oldCode, string _oldID, string _newAttribs, string _newCode, string _newID)
		{
			// Each null old value is written as a single space, which undoChange turns back into
			// null when restoring. New values are not substituted.
			if(_oldObjectType == null)
			{
				_oldObjectType	= " ";
			}
			if(_oldattribs == null)
			{
				_oldattribs		= " ";
			}
			if(_oldCode == null)
			{
				_oldCode		= " ";
			}
			if(_oldID == null)
			{
				_oldID			= " ";
			}

			string						undoItemString					= "Change\nEvent\n" + _objectType + "\n" + _oldObjectType + "\n" + _frameName + "\n" + _outputField + "\n" 
																			+ _oldattribs + "\n" + _oldCode + "\n" + _oldID + "\n" + _newAttribs + "\n" 
																			+ _newCode + "\n" + _newID;

			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Modify Event") + "\"");

			undoList.Add(item);
			doCommon();
		}

		public void ChangedComment(string _frameName, int _outputField, string _oldComment, string _oldCommentOutputText, string _newComment, string _newCommentOutputText)
		{
			// Old comment pair at argument indexes 2-3 and new pair at 4-5.
			string						undoItemString					= "Change\nComment\n" + _frameName + "\n" + _outputField + "\n" + _oldComment + "\n" 
																			+ _oldCommentOutputText + "\n" + _newComment + "\n" + _newCommentOutputText;

			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Modify Comment") + "\"");

			undoList.Add(item);
			doCommon();
		}

		/// <summary>
		/// Records a single action removal as its own undo step, outside any composite.
		/// </summary>
		public void RemovedActionPublicCall(string _frameName, int _indexInList, ActionListObject _alo)
		{
			undoList.Add( RemovedAction(_frameName, _indexInList, _alo) );
			doCommon();
		}

		private UndoItem RemovedAction(string _frameName, int _indexInList, ActionListObject _alo)
		{
			// The index comes right after the name, at argument 2, where undoRemove and redoRemove
			// read it.
			UndoItem					item							= new UndoItem("Remove\nAction\n" + _frameName + "\n" 
																								+ _alo.Name + "\n" + _indexInList + "\n" 
																								+ _alo.Attributes + "\n" + _alo.AssociatedCode + "\n" 
																								+ _alo.Identification, "\"" + Params.resTranslate("Remove Action Item") + "\"");
			return item;
		}

		private UndoItem RemovedEvent(string _frameName, MyCanvas _mc)
		{
			// The output text is stored last, at argument 5, and undoRemove writes it back to
			// OutputText.
			UndoItem					item							= new UndoItem("Remove\nEvent\n" + _frameName + "\n" 
																								+ _mc.outputField + "\n" + _mc.OutputType + "\n" 
																								+ _mc.OutputAttr + "\n" + _mc.OutputCode + "\n" + _mc.OutputText, "\"" + Params.resTranslate("Remove Event") + "\"");
			return item;
		}

		private UndoItem RemovedConnection(Connection con)
		{
			string						source							= con.sourceComponent.nativeID;
			string						dest							= con.destComponent.nativeID;

			// Same layout as AddedConnection, so the same match keys work on redo.
			UndoItem					item							= new UndoItem("Remove\nConnection\n" + source + "\n" + dest + "\n" + con.StartArea + "\n" + ((con.StateLabel) ? "Label" : "Line"), "\"" + Params.resTranslate("Remove Connection") + "\"");

			return item;
		}

		private UndoItem RemovedOutput(string _frameName, MyCanvas _mc)
		{
			// Gives two arguments, or four when the canvas has a comment, which is why the Output
			// handlers compare with less-than and greater-than.
			string						undoItemString					= "Remove\nOutput\n" + _frameName + "\n" + _mc.outputField;

			if(_mc.Comment != null)
			{
				undoItemString				= undoItemString + "\n" + _mc.Comment + "\n" + _mc.CommentOutputText;
			}

			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Remove Event Output Field") + "\"");

			return item;
		}

		public UndoItem RemovedComment(string _frameName, int _outputfield, string _comment, string _commentOutputText)
		{
			// Builds the record without pushing it; addCommentToComposite uses it to add a comment
			// removal to the accumulator.
			UndoItem					item							= new UndoItem("Remove\nComment\n" + _frameName + "\n" + _outputfield.ToString() + "\n" + _comment + "\n" + _commentOutputText + "\n", "\"" + Params.resTranslate("Remove Comment") + "\"");

			return item;
		}

		private UndoItem RemovedFrame(FrameIconComponent _fic)
		{
			// The location is converted to absolute coordinates, and undoRemove converts it back
			// with getRelPosition.
			Point						abspos							= MainApp.getAbsPosition( new Point( _fic.Location.X, _fic.Location.Y) );

			UndoItem					item							= new UndoItem("Remove\nFrame\n" + _fic.nativeID + "\n" + abspos.X + "\n" + abspos.Y + "\n" + _fic.outputEvents.Count + "\n" + _fic.GetDisplayTitle() + "\n", "\"" + Params.resTranslate("Remove Frame") + "\"");

			// Starts at index 1, so entry 0 of actionList gets no child record. The others are
			// recorded in ascending index order with their original indexes, and undoRemove
			// replays them in that order.
			for(int i = 1; i < _fic.actionList.Count; i++)
			{
				int						i2								= i;
				ActionListObject		tempAlo							= (ActionListObject)_fic.actionList[i];
				UndoItem				composite						= RemovedAction(_fic.nativeID, i2, tempAlo);

				item.addComposite( composite );
			}

			// Each output canvas contributes an Event child when it has an output type and a
			// Comment child when it has a comment; a canvas with neither adds nothing.
			foreach(MyCanvas mc in _fic.outputEvents)
			{
				if(mc.OutputType != null)
				{
					UndoItem			composite						= RemovedEvent(_fic.nativeID, mc);

					item.addComposite( composite );
				}

				if(mc.Comment != null)
				{
					// This comment record is built with the single-argument UndoItem constructor,
					// with no quoted description, and it ends without a trailing newline.
					UndoItem			composite						= new UndoItem("Remove\nComment\n" + _fic.nativeID + "\n" + mc.outputField + "\n" + mc.Comment + "\n" + mc.CommentOutputText);

					item.addComposite( composite );
				}
			}

			return item;
		}

		/// <summary>
		/// Records a composite removal from a prepared argument string, with no child records
		/// attached.
		/// </summary>
		public void RemovedComposite(string _s)
		{
			string						undoItemString					= "Remove\nComposite\n" + _s;
			UndoItem					item							= new UndoItem(undoItemString, "\"" + Params.resTranslate("Remove Selection") + "\"");

			undoList.Add(item);
			doCommon();
		}

		/// <summary>
		/// These appenders do not check isDoingComposite. Children added while no composite is open
		/// are dropped by the next startComposite or resetComposite, because both replace the
		/// accumulator.
		/// </summary>
		public void addFrameToComposite(FrameIconComponent _fic)
		{
			Composite.addComposite( RemovedFrame(_fic) );
		}

		public void addOutputToComposite(string _frameName, MyCanvas _mc)
		{
			Composite.addComposite( RemovedOutput(_frameName, _mc) );
		}

		public void addActionToComposite(string _frameName, int _indexInList, ActionListObject alo)
		{
			Composite.addComposite( RemovedAction(_frameName, _indexInList, alo) );
		}

		public void addConnectionToComposite(Connection _con)
		{
			Composite.addComposite( RemovedConnection(_con) );
		}

		public void addEventToComposite(string _frameName, MyCanvas _mc)
		{
			Composite.addComposite( RemovedEvent(_frameName, _mc) );
		}

		public void addCommentToComposite(string _frameName, MyCanvas _mc)
		{
			Composite.addComposite( RemovedComment(_frameName, _mc.outputField, _mc.Comment, _mc.CommentOutputText) );
		}

		/// <summary>
		/// Move children placed in the removal accumulator are reversed by the Change FrameLocation
		/// loops at the end of the composite branches in undoRemove and redoRemove.
		/// </summary>
		public void addChangeFrameLocationToComposite(string _frameName, Point _offset)
		{
			Composite.Description		= Params.resTranslate("Move Selection");
			Composite.addComposite( ChangedFrameLocation(_frameName, _offset) );
		}

		public void Pasted(string _desc, ArrayList _frames, ArrayList _connections)
		{
			// Undo walks the children to remove each pasted frame and connection, while redo
			// pastes the stored description text again.
			UndoItem					item							= new UndoItem("Paste\nComposite\n" + _desc, "\"" + Params.resTranslate("Paste Selection") + "\"");

			foreach(FrameIconComponent f in _frames)
			{
				item.addComposite( new UndoItem("Paste\nFrame\n" + f.nativeID) );
			}

			foreach(Connection con in _connections)
			{
				// Connection children use the source and destination component strings, not
				// nativeID, along with the start area.
				string				oldSource							= con.sourceComponentString;
				string				oldDest								= con.destComponentString;
				string				undoItemString						= "Paste\nConnection\n" + oldSource + "\n" + oldDest + "\n" + con.StartArea;

				item.addComposite( new UndoItem(undoItemString, "\"" + Params.resTranslate("Paste Selection") + "\"") );
			}

			undoList.Add(item);
			doCommon();
		}

		/// <summary>
		/// common procedures for adding undo records
		/// </summary>
		private void doCommon()
		{
			// A new edit ends the branch of history that could be redone.
			redoList.Clear();

			// Each call follows a single push, so removing one entry brings a list that was within
			// capacity back to it; with capacity 50, the 51st record evicts the oldest.
			if( undoList.Count > capacity)
			{
				undoList.RemoveAt(0);
			}

			updateButtons();
		}
	}
}
