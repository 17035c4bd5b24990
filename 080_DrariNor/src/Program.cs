/*
 * Console entry point that copies data from a source to a destination, each of which is either an
 * http/https server URL or an existing local directory. Main reads two positional arguments and
 * optional flags, and it prompts for any server password not given. It builds a connector for each
 * side and hands the two results to NGBackupController, which runs only if both sides were set.
 * Progress events redraw one console line, and any exception ends in HandleException, which prints
 * a message.
 */
using System;

namespace DrariNor
{
	internal class Program
	{
		/// <summary>
		/// Parser state for the option loop: a password flag switches mode so that the very next
		/// argument is taken as that password.
		/// </summary>
		private enum ScanModes
		{
			Normal,
			SourcePassword,
			DestPassword
		}

		private static void Main( string [] args )
		{
			try
			{
				Console.WriteLine();
				Console.WriteLine( Properties.Resources.Header );
				Console.WriteLine();

				string source = "";
				string destination = "";
				string sourcePassword = "";
				string destPassword = "";
				bool isIncremental = false;
				bool doCreate = true;
				bool backupShopData = true;

				bool hasBeenInteractive = false;

				ScanModes scanMode = ScanModes.Normal;

				if( args.Length > 0 )
				{
					source = args [ 0 ];
				}

				if( args.Length > 1 )
				{
					destination = args [ 1 ];
				}

				// Flags start at index 2 because indexes 0 and 1 are always source and
				// destination. Unknown arguments are skipped. A trailing "-ps" or "-pd" with
				// nothing after it sets no password.
				for( int i = 2; i < args.Length; i++ )
				{
					string arg = args [ i ];

					switch( scanMode )
					{
						case ScanModes.SourcePassword:
							sourcePassword = arg;
							scanMode = ScanModes.Normal;
							continue;

						case ScanModes.DestPassword:
							destPassword = arg;
							scanMode = ScanModes.Normal;
							continue;
					}

					if( arg == "-ps" )
					{
						scanMode = ScanModes.SourcePassword;
						continue;
					}

					if( arg == "-pd" )
					{
						scanMode = ScanModes.DestPassword;
						continue;
					}

					if( arg == "-i" )
					{
						isIncremental = true;
						continue;
					}

					if( arg == "-xs" )
					{
						backupShopData = false;
						continue;
					}
				}

				// Missing either path shows the help text and does nothing else.
				if(( source == "" ) || ( destination == "" ))
				{
					ShowHelp();
				}
				else
				{
					Console.WriteLine( "  "+Properties.Resources.Source, source );
					Console.WriteLine( "    "+Properties.Resources.Destination, destination );
					Console.WriteLine();

					NGBackup.NGBackupController controller = new NGBackup.NGBackupController();

					// Checking the source connector
					if(( source.StartsWith( "http://" )) || ( source.StartsWith( "https://" )))
					{
						// Pressing Enter at an empty prompt leaves the password empty, so no
						// server connector is built and the run is skipped below.
						if( sourcePassword == "" )
						{
							Console.Write( Properties.Resources.AskSourcePassword+" " );
							sourcePassword = GetConsolePassword();
							hasBeenInteractive = true;
						}

						if( sourcePassword != "" )
						{
							NGBackup.ConnectorServer.NGBackupConnectorServer connectorServer = new NGBackup.ConnectorServer.NGBackupConnectorServer();

							connectorServer.ServerURL      = source;
							connectorServer.SystemPassword = sourcePassword;

							controller.Source = connectorServer.GetSource();
						}
					}
					else if( System.IO.Directory.Exists( source ))
					{
						NGBackup.ConnectorFile.NGBackupConnectorFile connectorFile = new NGBackup.ConnectorFile.NGBackupConnectorFile();

						connectorFile.Path = source;

						controller.Source = connectorFile.GetSource();
					}
					else
					{
						Console.WriteLine( Properties.Resources.IllegalSource );
					}

					// Checking the destination connector
					if(( destination.StartsWith( "http://" )) || ( destination.StartsWith( "https://" )))
					{
						if( destPassword == "" )
						{
							Console.Write( Properties.Resources.AskDestinationPassword+" " );
							destPassword = GetConsolePassword();
							hasBeenInteractive = true;
						}

						if( destPassword != "" )
						{
							NGBackup.ConnectorServer.NGBackupConnectorServer connectorServer = new NGBackup.ConnectorServer.NGBackupConnectorServer();

							connectorServer.ServerURL      = destination;
							connectorServer.SystemPassword = destPassword;

							controller.Destination = connectorServer.GetDestination();
						}
						// doCreate changes only once a destination form is recognised. An illegal
						// destination leaves it true, but then no run happens anyway.
						doCreate = !isIncremental;
					}
					else if( System.IO.Directory.Exists( destination ))
					{
						NGBackup.ConnectorFile.NGBackupConnectorFile connectorFile = new NGBackup.ConnectorFile.NGBackupConnectorFile();

						connectorFile.Path = destination;

						controller.Destination = connectorFile.GetDestination();
						doCreate = !isIncremental;
					}
					else
					{
						Console.WriteLine( Properties.Resources.IllegalDestination );
					}

					// A Source or Destination left unset, from an illegal path or an empty
					// password, skips the run. The error text has already been printed.
					if(( controller.Source != null ) && ( controller.Destination != null ))
					{
						// Ends the line left by the password prompts so progress output starts on
						// a fresh line.
						if( hasBeenInteractive )
						{
							Console.WriteLine();
						}

						controller.Progress += new NGBackup.NGBackupController.ProgressDelegate( controller_Progress );

						controller.Run( doCreate, backupShopData );

						Console.WriteLine();
					}
				}
			}
			catch( Exception exception )
			{
				HandleException( exception );
			}
		}

		/// <summary>
		/// Turns two known exception types into localized messages and prints any other exception's
		/// own Message.
		/// </summary>
		private static void HandleException( Exception exception )
		{
			if( exception is ZalvaRo.NGRestIllegalCredentialsException )
			{
				Console.WriteLine( Properties.Resources.IllegalCredentials );
			}
			else if( exception is NGBackup.NGBackupSiteIdMismatchException )
			{
				Console.WriteLine( Properties.Resources.IDMismatch );
			}
			else
			{
				Console.WriteLine( exception.Message );
			}
		}

		/// <summary>
		/// Reads keys without echo, prints one '*' per character and stops at Enter, which is not
		/// part of the result.
		/// </summary>
		private static string GetConsolePassword()
		{
			System.Text.StringBuilder passwordBuilder = new System.Text.StringBuilder();

			while( true )
			{
                var key = System.Console.ReadKey(true);
				if( key.Key == ConsoleKey.Enter )
				{
					Console.WriteLine();
					break;
				}

				if( key.Key == ConsoleKey.Backspace )
				{
					if( passwordBuilder.Length > 0 )
					{
						// Backspace moves left, overwrites the last '*' and moves left again.
						// Nothing happens on an empty buffer, so the cursor never backs past the
						// prompt.
						Console.Write( "\b\0\b" );
						passwordBuilder.Length--;
					}
				}
				else
				{
					Console.Write( '*' );
					passwordBuilder.Append( key.KeyChar );
				}
			}

			return passwordBuilder.ToString();
		}

		private static void ShowHelp()
		{
			Console.WriteLine();
			Console.WriteLine( Properties.Resources.Help1 );
			Console.WriteLine();
			Console.WriteLine( "  "+Properties.Resources.Help2 );
			Console.WriteLine( "    "+Properties.Resources.Help3 );
			Console.WriteLine( "     "+Properties.Resources.Help4 );
			Console.WriteLine( "     "+Properties.Resources.Help5 );
			Console.WriteLine( "      "+Properties.Resources.Help6 );
			Console.WriteLine("     " + Properties.Resources.Help7);
		}

		/// <summary>
		/// Moves to column 0 of the current row and rewrites the progress text in place. The
		/// trailing spaces clear leftover characters when the new text is shorter than the old one.
		/// cancel is left unchanged.
		/// </summary>
		private static void controller_Progress( int total, int current, ref bool cancel )
		{
			Console.SetCursorPosition( 0, Console.CursorTop );
			Console.Write( Properties.Resources.Copy+"      ", current, total );
		}
	}
}
