<?php
// The upload probe of ProjectCentral (WindowProject.FinishFTP / VerifyProbeFile): the file is
// uploaded through the project's upload destination with %%Probe%% replaced, fetched through the
// website address and deleted again. It answers with the probe it was given, so ProjectCentral
// knows that the address serves the upload folder and runs PHP.
header('Content-Type: text/xml; charset=utf-8');
$probe = '%%Probe%%';
echo '<?xml version="1.0" encoding="utf-8"?>' . "\n";
echo '<ngtest><probe>' . htmlspecialchars($probe, ENT_XML1, 'UTF-8') . '</probe><problem></problem></ngtest>';
