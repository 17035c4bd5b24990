<?php
// The database probe of ProjectCentral (WindowProject.FinishDatabase / VerifyProbeFile): uploaded
// and fetched like ngftptest.php, with the database settings of the project filled in. It answers
// with the probe it was given and, when the database cannot be used, a problem text starting with
// "NGDB" (WindowException shows the database message for it).
header('Content-Type: text/xml; charset=utf-8');
$probe = '%%Probe%%';
$problem = '';

mysqli_report(MYSQLI_REPORT_OFF);
$db = @new mysqli('%%DatabaseHost%%', '%%DatabaseUser%%', '%%DatabasePassword%%', '', (int)'%%DatabasePort%%');
if ($db->connect_errno) {
    $problem = 'NGDBCONNECT ' . $db->connect_error;
} elseif (!$db->select_db('%%DatabaseSchema%%')) {
    $problem = 'NGDBSCHEMA ' . $db->error;
} elseif (!$db->set_charset('%%Charset%%')) {
    $problem = 'NGDBCHARSET ' . $db->error;
} else {
    // The storage engine chosen in the settings must be available on this server.
    $engineFound = false;
    $result = $db->query('SHOW ENGINES');
    if ($result) {
        while ($row = $result->fetch_assoc()) {
            if (strcasecmp($row['Engine'], '%%DatabaseEngine%%') == 0 && ($row['Support'] == 'YES' || $row['Support'] == 'DEFAULT')) {
                $engineFound = true;
            }
        }
        $result->free();
    }
    if (!$engineFound) {
        $problem = 'NGDBENGINE %%DatabaseEngine%%';
    }
}
if (!$db->connect_errno) {
    $db->close();
}

echo '<?xml version="1.0" encoding="utf-8"?>' . "\n";
echo '<ngtest><probe>' . htmlspecialchars($probe, ENT_XML1, 'UTF-8') . '</probe><problem>' . htmlspecialchars($problem, ENT_XML1, 'UTF-8') . '</problem></ngtest>';
